/*
 * Warns when the kart drives the wrong way, using one marker sphere placed ahead of it. Most
 * fields are static, so other scripts can read or reset them. While entry is 0 and the kart moves,
 * a new marker is made once create is true, this object's yaw is between 180 and 360 degrees, and
 * timelimit has passed. The kart's distance to that marker is then watched. If the distance grows,
 * the "wrongway" object shows; coming within 18 units asks for the next marker.
 */
using UnityEngine;

public class DirectionTest3 : MonoBehaviour {

	public static GameObject s;
	public static GameObject kart;
	public static GameObject spos;
	public static GameObject current;
	public static GameObject wrongway;
	public static float t;
	public static int state;
	public static int entry;
	int count;
	int namecount;
	public static float timelimit = 1;
	Ray r;
	RaycastHit hitinfo;
	GameObject[] mystack = new GameObject[7];
	float currentdist;
	public static bool create=true;
	bool statecheck=true;

	void Start () {
		kart=GameObject.Find("KartParentSmall"+VehicleSelection.vehicle_number);
		s=GameObject.Find("dummysphere");
		spos=kart.transform.FindChild("dummyspherepos").gameObject;
		t=Time.realtimeSinceStartup;
		// DirectionTest2.init finds the kart and the warning object, and the warning is kept in
		// this class's own static.
		DirectionTest2.init();
		wrongway=DirectionTest2.wrongway;
		wrongway.SetActive(false);
	}

	void Update () {
		if (entry == 0) {
			if (kart.rigidbody.velocity.magnitude > 0) {
				if (create) {
					// The warning is cleared whenever a new marker is pending.
					if(wrongway.activeInHierarchy){
						wrongway.SetActive(false);
					}
					if(transform.eulerAngles.y>180){
				
						if(transform.eulerAngles.y<360){
							// Velocity is checked again together with the timer, which restarts
							// after each marker.
							if (kart.rigidbody.velocity.magnitude > 0 && t + timelimit <= Time.realtimeSinceStartup) {
								// Only the newest marker is read, so the one before it goes.
								if (current) {
									Destroy (current);
								}
								current = (GameObject)Instantiate (s);
								// The tag is set on each new marker.
								current.tag="directiontag";
								current.name = "ss" + namecount;
								namecount++;
								create = false;
								if (Physics.Raycast (kart.transform.position, kart.transform.forward, out hitinfo, 60)) {
									if (hitinfo.collider.gameObject.tag == "tunnel") {
										current.transform.position = hitinfo.point;
										// Markers here wait 2 seconds between placements, against
										// 1 in the seven-marker version.
										timelimit = 2;
									} else {
										current.transform.position = spos.transform.position;
										timelimit = 2;
									}
									
								} else {
									current.transform.position = spos.transform.position;
									timelimit = 2;
								}

								currentdist = Vector3.Distance (current.transform.position, kart.transform.position);
								t = Time.realtimeSinceStartup;
							}
						}
					}
				}
				else if (state == 0) {
					float dist = Vector3.Distance (current.transform.position, kart.transform.position);
					// A jump of 24 or more units resets the baseline, so that jump does not
					// trigger the warning.
					if (Mathf.Abs (currentdist - dist) >= 24) {
						currentdist = dist;
					}
					if (current) {
						if (currentdist < dist) {
							currentdist = dist;
							if (!wrongway.activeInHierarchy) {
								wrongway.SetActive (true);
							}
							Debug.Log ("wrong");
						}
					}
					// Within 18 units the marker counts as reached, and the timer restarts for the
					// next one.
					if (dist < 18) {
						create = true;
						t = Time.realtimeSinceStartup;
					}
				}
			}
		}
	}
		
}
