/*
 * Makes the object spin about its up axis by one degree each frame while its scale pulses between
 * the starting scale and 1.3 times it, with state 0 growing and state 1 shrinking.
 */
using UnityEngine;


//this script is applied to diamonds
public class CloseZoom: MonoBehaviour
{
	
	int state = 0;
	
	Vector3 initscale;
	Vector3 zoomscale;
	
	public float speed = 0.24f;
	
	
	// Use this for initialization
	void Start ()
	{
		
		initscale = transform.localScale;
		zoomscale = initscale*1.3f;
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate(Vector3.up);
		
		if(state == 0)
		{
			
			if(transform.localScale.x < zoomscale.x)
			{
				
				// Adds the same amount to every axis but tests only x; at speed 0.24 and 60 fps
				// each frame adds 0.12.
				transform.localScale = new Vector3(transform.localScale.x + speed*Time.deltaTime*30,transform.localScale.y+ speed*Time.deltaTime*30,transform.localScale.z+ speed*Time.deltaTime*30);
				
			}
			else
			{
				transform.localScale = zoomscale;
				state = 1;
				
			}
				
			
		}	
		
		if(state == 1)
		{
			
			if(transform.localScale.x >initscale.x)
			{
				
				transform.localScale = new Vector3(transform.localScale.x - speed*Time.deltaTime*30,transform.localScale.y- speed*Time.deltaTime*30,transform.localScale.z- speed*Time.deltaTime*30);
				
				
				
			}
			else
			{
				
				transform.localScale = initscale;
				state = 0;
				
			}
			
			
			
		}
		
		
	}
}
