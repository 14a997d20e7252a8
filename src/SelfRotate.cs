using UnityEngine;

public class SelfRotate : MonoBehaviour {

    public static GameObject chassis;


    /*
     *Attached to the 3d coin model in the game,to rotate it as a self rotation.
     * */

    Ray r;
    RaycastHit hitinfo;

    // Use this for initialization
    void Start () {
        chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // 2 × 90 gives 180 degrees per second about the negative up axis, at any frame rate.
        transform.Rotate(-transform.up * 2f*Time.deltaTime*90f);
    }
}
