/*
 * Moves the object back and forth along one world axis, y, z or x as picked by direction 0, 1 or
 * 2, between distance below and distance above its start. State 1 heads for the lower end and
 * state 2 for the upper end, and reaching an end resets count and flips the state. Each step is
 * speed times the curve evaluated at count.
 */
using UnityEngine;


//this script is applied to obstacles that are crushers ( similar to the one at level 2 - stage 2 )
//uses animationcurve , which controls the variation of velocity
//can move either on the y, z or x only
public class Crusher: MonoBehaviour 
{
	
	Vector3 initpos;
	public AnimationCurve myanimcurve;
	
	public int direction;
	public int state = 1;

	public float speed = 10;  
	public float distance = 4.8f;
	float count;
	
	
	void Start()
	{
		// Any speed other than the default 10 scales both speed and distance by 60, so speed 0.2
		// and distance 0.08 become 12 and 4.8.
		if (speed !=10)
		{
		   speed *=60;
		   distance *=60;	
		}
			
		// World position. The crusher travels between distance below and distance above it on the
		// chosen axis.
		initpos = transform.position;
		
	}
	
	
	void Update () 
	{
		
		
		if (state == 1)
		{
			// count grows by a fixed 0.05 per frame, not per second, so the curve input reaches 1
			// after 20 frames of a stroke; a direction outside 0 to 2 moves nothing and never
			// flips the state.
			count += 0.05f;
			
			if (direction == 0)
			{
			  if(transform.position.y > initpos.y -distance)
			  {
				
				 transform.position = new Vector3(transform.position.x,transform.position.y - speed*myanimcurve.Evaluate(count),transform.position.z);
				
			  }
			  else
			  {
				
				// Nothing clamps the position, so the last step may pass the end, and the next
				// stroke starts from there.
				count = 0;
				state = 2;
			  }
				
			}
			
			
			else if (direction == 1)
			{
				if(transform.position.z > initpos.z -distance)
				{
					
				transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z - speed *myanimcurve.Evaluate(count));
					
				}
				else
				{
					count = 0;
					state = 2;	
					
					
				}
			}
			
			else if (direction == 2)
			{
				if(transform.position.x > initpos.x -distance)
				{
					
				transform.position = new Vector3 (transform.position.x - speed  *myanimcurve.Evaluate(count),transform.position.y,transform.position.z);
					
				}
				else
				{
					count = 0;
					state = 2;
					
				}
				
				
			}
		
		}	
		
		
		
		
		else if(state == 2)
		{
			
			count += 0.05f;
			
			
			  if (direction == 0)
			  {
				if(transform.position.y < initpos.y +distance)
				{
				
				 
				 transform.position = new Vector3(transform.position.x,transform.position.y + speed *myanimcurve.Evaluate(count),transform.position.z);
				
				}
				else
				{
					count = 0;
					state = 1;
					
					
				}
			  
			  
			  }
			  
			 
			  else if (direction == 1)
			  {
				if(transform.position.z < initpos.z +distance)
				{
					
				transform.position = new Vector3 (transform.position.x,transform.position.y,transform.position.z + speed*myanimcurve.Evaluate(count));
					
				}
				else 
				{
					count = 0;
					state = 1;
					
					
				}
			  
			  
			  }
			  
			  else if (direction == 2)
			  {
				if(transform.position.x < initpos.x +distance)
				{
					
				transform.position = new Vector3 (transform.position.x + speed*myanimcurve.Evaluate(count),transform.position.y,transform.position.z);
					
				}
				else
				{
					count = 0;
					state = 1;
					
					
				}
			  }
			  
			 
		}
	}
}
