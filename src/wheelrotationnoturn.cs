/*
 * Gives the same speed-based spin and ground-contact report as wheelrotation but with no steering,
 * and shows skid objects while sideways slip exceeds 0.009.
 */
using UnityEngine;

public class wheelrotationnoturn : MonoBehaviour {
	
	public static GameObject chassis;
	public WheelCollider wc;
	
	public GameObject SlipPrefab;
	
	public GameObject leftskid;
	public GameObject rightskid;
	
	// Use this for initialization
	void Start () {
			chassis =GameObject.Find("KartParentSmall"+VehicleSelection.vehicle_number);
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.Rotate(Vector3.forward*chassis.rigidbody.velocity.magnitude*20.0f);
		
		WheelHit hit;
		
		if(wc.GetGroundHit(out hit)){
		CarMoveS.velocitycontrol=true;
		}else{
		CarMoveS.velocitycontrol=false;
		}
		
		
			// Skids are switched only when their state changes, and both sides follow this one
			// wheel's slip.
			if(Mathf.Abs(hit.sidewaysSlip)>0.009f){
			
			if(!leftskid.activeInHierarchy){
			leftskid.SetActive(true);
			rightskid.SetActive(true);
			}
			}
			else{
			if(leftskid.activeInHierarchy){
			leftskid.SetActive(false);
			rightskid.SetActive(false);
			}
			}
		
	}
}
