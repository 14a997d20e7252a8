/*
 * Detects a kart stuck in place. While MainController.state is 2, with the game not over and not
 * paused, it records the position and starts a timed check that sets state 10 if the kart has
 * barely moved.
 */
using UnityEngine;
using System.Collections;

public class WheelAirCheck : MonoBehaviour
{

	WheelHit h1;
	WheelHit h2;
	WheelHit h3;
	WheelHit h4;
	
	bool checking;
	
	bool checking_stuck;
	
	Vector3 firstpos;
	
	// Use this for initialization
	void Start ()
	{
		checking=false;
		checking_stuck=false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(MainController.state==2 && !checking_stuck && MainController.gameover==0 && !CarMoveS.pausecheck_bool)
		{
			firstpos=transform.position;
			StartCoroutine(StuckBetweenMesh());
		}
		
		
		
	}
	
	/// <summary>
	/// The flag blocks new checks until this one ends. The kart counts as stuck only if it moved
	/// under 0.2 after 3 s, then under 0.5 after 5 s in total, with state still 2.
	/// </summary>
	IEnumerator StuckBetweenMesh(){
		checking_stuck=true;
		bool checking_stuck2=false;
		 yield return new WaitForSeconds(3);
		 Vector3 secondpos=transform.position;
		 if(Vector3.Distance(firstpos,secondpos)<0.2f)
		 {
		 	checking_stuck2=true;			
		 }		
		if(checking_stuck2)
		{
			yield return new WaitForSeconds(2);
			secondpos=transform.position;
			if(Vector3.Distance(firstpos,secondpos)<0.5f && MainController.state==2)
			{
				MainController.state=10;
			
			}
		 	
		}
		checking_stuck2=false;
		checking_stuck=false;	
	}
	
	
}
