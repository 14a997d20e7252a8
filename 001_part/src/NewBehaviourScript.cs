using UnityEngine;


public class NewBehaviourScript : MonoBehaviour 
{
	public float downforce = 1000f;
	//use this script on chassis of the boat, so that it does not turn over
	
	
	void Start () 
	{
		
	
	}
	
	
	void Update () 
	{
		
		// Pushes along the chassis's local down every frame, so the total push grows with frame
		// rate.
		rigidbody.AddForce(transform.up*-1*downforce);
	
	}
}
