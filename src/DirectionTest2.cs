using UnityEngine;
using System.Collections;

public class DirectionTest2 : MonoBehaviour {
	
	public static GameObject kart;
	public static GameObject wrongway;
	bool maincheck=true;
	// Use this for initialization
	void Start () {
		kart=GameObject.Find("KartParentSmall"+VehicleSelection.vehicle_number);
		if(GameObject.Find("wrongway")){
			wrongway = GameObject.Find ("wrongway");
			wrongway.SetActive(false);
		}
	}
	
	public static void init(){
		kart=GameObject.Find("KartParentSmall"+VehicleSelection.vehicle_number);
		// Find sees active objects only; if this class's Start has already hidden the warning, the
		// object it kept is used.
		if(GameObject.Find("wrongway")){
			wrongway=GameObject.Find("wrongway");
		}
		wrongway.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if(maincheck){
			// Checking starts only while the heading is outside the open range 180 to 360 degrees.
			if(!((transform.eulerAngles.y>180)&&(transform.eulerAngles.y<360))){
				maincheck=false;
				StartCoroutine(Checkroutine());
				StartCoroutine(Checkroutine2());
			}
		}
	}

	IEnumerator Checkroutine2(){
		yield return null;
	}

	IEnumerator Checkroutine(){
		int count=0;
		bool wrongcheck=true;
		// Any frame within the 320-frame window whose heading lies in 180 to 360 clears the
		// wrong-way verdict.
		while(count<320){
			count++;
			if(transform.eulerAngles.y>180){
				if(transform.eulerAngles.y<360){
					wrongcheck=false;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds(2);
		if(wrongcheck){
			// The warning stays up until the heading enters 180 to 360, then is hidden and
			// checking restarts.
			while(!((transform.eulerAngles.y>180)&&(transform.eulerAngles.y<360))){
				if(!wrongway.activeInHierarchy){
					wrongway.SetActive(true);
				}
				yield return null;
			}
		}
		wrongway.SetActive(false);
		maincheck = true;
	}
}
