using UnityEngine;


//when the ray hits the object named "ok", the current level and sublevel scene is loaded again
public class DifficultyIncreased: MonoBehaviour 
{
	
	Ray r;
	RaycastHit hitinfo;
	Camera HudCam;


	void Start()
	{

		HudCam = GameObject.Find("HudCam").camera;
		
	}

	void Update()
	{
		r = HudCam.ScreenPointToRay(Input.mousePosition);
		
		if(Physics.Raycast(r, out hitinfo))
		{
			
			// The collider name must equal "ok" exactly.
			if (hitinfo.collider.name ==("ok"))
			{
				
				// Level 2, sublevel 3 loads "scener2s3".
				Application.LoadLevel("scener" + MainController.level+"s"+MainController.sublevel);
				
			}		
			
			
	   }	
	}
		
}
