using UnityEngine;


//here are manipulated all objects affected by buoyancy
public class Buoyancy: MonoBehaviour 
{
	
	/// <summary>
	/// Start position in parent space; the bob is centred on it and never drifts from it.
	/// </summary>
	Vector3 initpos;
	private float limit = 0.25f; //oscillation range
	public float speed = 0.007f;
	int state = 1; //determines if oscillation is going forwards or backwards
	
	
	void Start()
	{
		initpos = transform.localPosition;

	}
	
	
	/// <summary>
	/// Moves by speed*deltaTime*90 per frame, so 0.007 gives about 0.63 units a second. It can
	/// overshoot a limit by one step before turning.
	/// </summary>
	void Update () 
	{
		
		// State 1 sinks towards initpos.y - limit and state 2 rises towards initpos.y + limit.
		if(state == 1)
		{
			if(transform.localPosition.y > initpos.y -limit)
			{
				transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y -speed*Time.deltaTime*90,transform.localPosition.z);
				
			}
			else
				state = 2;
			
		}	
		
		if(state == 2)
		{
			if(transform.localPosition.y < initpos.y + limit)
			{
				transform.localPosition = new Vector3 (transform.localPosition.x,transform.localPosition.y +speed*Time.deltaTime*90,transform.localPosition.z);
				
			}
			else 
				state = 1;
		}
		
	}	
}	
