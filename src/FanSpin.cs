using UnityEngine;

public class FanSpin : MonoBehaviour {
	public static GameObject chassis;
	public float speed = 90.0f;
	// Use this for initialization
	void Start () {
		chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);
	}
	
	// Update is called once per frame
	void Update () {
		// Speed is degrees per frame, unscaled by time, so spin follows frame rate.
		transform.Rotate(Vector3.right * speed);
	}
}
