using UnityEngine;

public class CuttingRing : MonoBehaviour {


    public static GameObject chassis;

    // Use this for initialization
    void Start ()
    {
        chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);
    }
	
	// Update is called once per frame
	void Update () {
        // Spins 300 degrees per frame, but only while the kart is within 240 units.
        if (Vector3.Distance(chassis.transform.position, transform.position) < 240f)
        {
            transform.Rotate(transform.right * 300f);
        }	
	}
}
