/*
 * Spins a wheel mesh in step with chassis speed, reports ground contact to CarMoveS, and yaws the
 * wheel 20 degrees while an arrow key is held.
 */
using UnityEngine;

public class wheelrotation : MonoBehaviour {
	
	public static GameObject chassis;
	public WheelCollider wc;
	
	public GameObject SlipPrefab;
	
	
	// Use this for initialization
	void Start () {
			// Static, so all wheels share the chassis found last; the name comes from the vehicle
			// chosen in VehicleSelection.
			chassis =GameObject.Find("KartParentSmall"+VehicleSelection.vehicle_number);
	}
	
	// Update is called once per frame
	void Update () {
		WheelHit hit;
		if(wc.GetGroundHit(out hit)){
		// Every wheel writes this one static flag, so it ends up holding the result of whichever
		// wheel updated last.
		CarMoveS.velocitycontrol=true;}else{CarMoveS.velocitycontrol=false;}
		
		// Rotate takes degrees in local space: at speed 5 the wheel turns 100 degrees per frame.
		transform.Rotate(Vector3.forward*chassis.rigidbody.velocity.magnitude*20.0f);
		
		
		// Key down turns the wheel by 20 degrees and the matching key up turns it back.
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			transform.localEulerAngles=new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y-20, transform.localEulerAngles.z);
		}else if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			transform.localEulerAngles=new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y+20, transform.localEulerAngles.z);
		}
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			transform.localEulerAngles=new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y+20, transform.localEulerAngles.z);
		}else if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			transform.localEulerAngles=new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y-20, transform.localEulerAngles.z);
		}
		
	}
}
