/*
 * Drops copies of the "dummysphere" object ahead of the kart, at most once per timelimit seconds
 * of real time. It uses the raycast hit point on a "tunnel" collider, and otherwise the kart's
 * "dummyspherepos" child. Update logs "wrong" when the kart's distance to the tracked marker keeps
 * growing. Older markers are kept in the seven-slot mystack, and state picks which marker is
 * tracked.
 */
using UnityEngine;

public class DirectionTest : MonoBehaviour {

	public static GameObject kart;
	GameObject s;
	GameObject spos;
	GameObject current;
	float t;
	int state;
	int count;
	int namecount;
	float timelimit = 1;
	Ray r;
	RaycastHit hitinfo;
	GameObject[] mystack = new GameObject[7];
	float currentdist;
	bool create=true;
	bool statecheck=true;

	void Start () {
		// The kart is found by name, so the scene needs an object whose name ends in the selected
		// vehicle number.
		kart=GameObject.Find("KartParentSmall"+VehicleSelection.vehicle_number);
		s=GameObject.Find("dummysphere");
		spos=kart.transform.FindChild("dummyspherepos").gameObject;
		t=Time.realtimeSinceStartup;
	}

	void Update () {
		Debug.Log (state);
		if(create){
			if(t+timelimit<=Time.realtimeSinceStartup){
				if(current){
					// The marker pushed out of the stack is no longer needed.
					if(mystack[6]){Destroy(mystack[6]);}
				// Shifts each marker one slot older: mystack[5] moves to [6] and so on down,
				// freeing [0] for the marker being replaced.
				for(int i=6;i>=1;i--){
						mystack[i]=mystack[i-1];
					}
					mystack[0]=current;
				}

				current=(GameObject)Instantiate(s);
				current.name="ss"+namecount;
				namecount++;
				create=false;
				if(Physics.Raycast(kart.transform.position,kart.transform.forward,out hitinfo,60)){
					if(hitinfo.collider.gameObject.tag=="tunnel"){
						current.transform.position=hitinfo.point;
						timelimit=1;
					}
					else{
						current.transform.position=spos.transform.position;
						timelimit=1;
					}
					
				}
				else{
					current.transform.position=spos.transform.position;
					timelimit=1;
				}
				currentdist=Vector3.Distance(current.transform.position,kart.transform.position);
				t=Time.realtimeSinceStartup;
			}
		}
		else if(state==0){
				float dist=Vector3.Distance(current.transform.position,kart.transform.position);
				// A jump of 24 or more units resets the baseline instead of counting as moving
				// away.
				if(Mathf.Abs(currentdist-dist)>=24){
					currentdist=dist;
				}
				if(currentdist<dist){
					currentdist=dist;
					// After 8 markers, 7 have been pushed, filling mystack before states 1 to 6
					// index into it.
					if(namecount>7){
						state=1;
					}
					Debug.Log("wrong");
				}
				if(dist<18){
					create=true;
					t=Time.realtimeSinceStartup;
				}
			}
		else if(state<=5){
				// State n tracks mystack[n-1]: state 1 reads [0] and state 5 reads [4]. Moving
				// away steps to an older marker, and coming within 24 steps back.
				float dist=Vector3.Distance(mystack[state-1].transform.position,kart.transform.position);
				if(Mathf.Abs(currentdist-dist)>=24){
					currentdist=dist;
				}
				if(currentdist<dist){
					currentdist=dist;
					state=state+1;
				}
				if(dist<24){
					state=state-1;
				}
			}
		else if(state==6){
				float dist=Mathf.Abs(Vector3.Distance(mystack[2].transform.position,kart.transform.position));
				if(Mathf.Abs(currentdist-dist)>=24){
					currentdist=dist;
				}
				if(currentdist<dist){
					currentdist=dist;
					Debug.Log("wrong");
				}
				// In state 6, reaching mystack[2] within 18 units drops back to state 2.
				if(dist<18){
					state=2;
				}
			}
		}
}
