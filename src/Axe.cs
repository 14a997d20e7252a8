using UnityEngine;
using System.Collections;


//used in LevelSublevelScene: 1-3 [ObstacleHolder/Level3_Obstacle2/Axe] ( JUNGLE ) and [ObstacleHolder/Level3_Obstacle2/Axe.002] ( MONKEY )
//axes have two directions, controlled by direction: forward and backward  ( different rotations )
//curves, which controls the velocity of the axe, is controlled by an AnimationCurve script
//rotates on the horizontal axis
public class Axe: MonoBehaviour
{
	public AnimationCurve myanimcurve;

	public float speed = 6;
	public float distance = 0.24f;
	public int direction;
	
	float count = 0;
	
	void Start () 
	{
		
		// Zero starts the forward swing. Any other value starts backward.
		if(direction == 0)
		{
			count = 0;
			StartCoroutine(ForwardRotation());
		}
		else
		{
			count = 0;
			StartCoroutine(BackwardRotation());
		}
		
	}
	
	
	void Update () 
	{
	   			

	}


	/// <summary>
	/// Count grows by distance once per frame, not per second. With 0.24, the curve is sampled at
	/// 0.24, 0.48, 0.72, 0.96 and 1.20, so each swing lasts five frames.
	/// </summary>
	IEnumerator ForwardRotation()
	{
		while (count < 1)
		{
			count += distance;
			
			transform.Rotate(Vector3.right * speed  * myanimcurve.Evaluate(count));
					
			yield return null;

			
		}
		
		count = 0;
		
		// Each swing starts the other when it ends, so the axe alternates for as long as the
		// object is active.
		StartCoroutine(BackwardRotation());
		
		
	}

	IEnumerator BackwardRotation()
	{
		while (count < 1)
		{
			count += distance;
			
			transform.Rotate(-Vector3.right * speed  * myanimcurve.Evaluate(count));
			
			yield return null;

			
		}
		
		count = 0;
		StartCoroutine(ForwardRotation());
		
	}
	
	

}
