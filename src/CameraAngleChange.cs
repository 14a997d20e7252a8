using UnityEngine;


public class CameraAngleChange: MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares one reference. It is null if no object has the name.
	/// </summary>
	public static GameObject chassis;
	
	public float distance = 0.15f; //distance that the camera can go towards the player
	public float distancey = 0.03f;
	
	void Start()
	{
		
		// Vehicle number 2 looks for "KartParentSmall2".
		chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);
		
	}
	
	

	
		
	void Update ()
	{
		
		
	}
	
}
