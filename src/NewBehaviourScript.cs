using UnityEngine;


public class NewBehaviourScript : MonoBehaviour 
{
	public float downforce = 1000f;
	//use this script on chassis of the boat, so that it does not turn over
	
	
	void Start () 
	{
		
	
	}
	
	
	void FixedUpdate () 
	{
		
		// Pushes along the chassis's local down every physics step, so the push does not depend on
		// the frame rate.
		rigidbody.AddForce(transform.up*-1*downforce);
	
	}
}
