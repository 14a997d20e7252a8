/*
 * Opens a spawn door and counts coverage as the kart passes: while the kart moves within 36 units,
 * the object's entries in CarMoveS's per-spawnpoint flags are each set once, one starting the door
 * coroutine and the other adding a percent point to MainController's coverage figure. The hidden
 * door halves appear once the kart comes within 4.8 units of any of five check points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnpointRecogniser : MonoBehaviour
{

		public static GameObject chassis;
		GameObject g1;
		GameObject g2;
		GameObject s1, s2, s3, s4, s5;
		List<GameObject> s = new List<GameObject> ();

		// Use this for initialization
		void Start ()
		{
				chassis = GameObject.Find ("KartParentSmall" + VehicleSelection.vehicle_number);
				g1 = transform.FindChild ("anim_door2_l").gameObject;
				g2 = transform.FindChild ("anim_door2_r").gameObject;
				// Both halves stay hidden until DoorActivate finds the kart near a check point.
				g1.SetActive (false);
				g2.SetActive (false);

				s1 = transform.FindChild ("spawndoor_check").transform.FindChild ("s1").gameObject;
				s2 = transform.FindChild ("spawndoor_check").transform.FindChild ("s2").gameObject;
				s3 = transform.FindChild ("spawndoor_check").transform.FindChild ("s3").gameObject;
				s4 = transform.FindChild ("spawndoor_check").transform.FindChild ("s4").gameObject;
				s5 = transform.FindChild ("spawndoor_check").transform.FindChild ("s5").gameObject;

				s.Clear ();

				s.Add (s1);
				s.Add (s2);
				s.Add (s3);
				s.Add (s4);
				s.Add (s5);

		}

		// Update is called once per frame
		void Update ()
		{
				if (CarMoveS.chassis.rigidbody.velocity.magnitude > 0 && Vector3.Distance (transform.position, chassis.transform.position) < 36.0f) {				
						for (int i = 0; i < CarMoveS.spawnpoints.Length; i++) {
								// A flag of 0 means not yet triggered; setting it to 1 before
								// starting the coroutine keeps the door from being started again
								// on later frames.
								if (CarMoveS.spawnpoint_int [i] == 0 && gameObject == CarMoveS.spawnpoints [i].gameObject) {				
										CarMoveS.spawnpoint_int [i] = 1;
										StartCoroutine (DoorActivate (gameObject));

								}

								if (CarMoveS.spawnpoint_int_percent [i] == 0 && gameObject == CarMoveS.spawnpoints [i].gameObject) {				
										CarMoveS.spawnpoint_int_percent [i] = 1;
										MainController.current_percentpoints++;
										
										// With difficulty_int 1 and 3 of 12 points, this gives 100
										// + floor(300 / 12) = 125.
										MainController.percent_covered = 100 * MainController.difficulty_int + Mathf.Floor (MainController.current_percentpoints * 100 / MainController.total_percentpoints);


								}
						}
				
				}
		}

		/// <summary>
		/// When no check point is in range, it waits one frame and starts a fresh copy of itself,
		/// so checking repeats every frame until the kart gets close.
		/// </summary>
		IEnumerator DoorActivate (GameObject g)
		{
				int x = 0;
				for (int i = 0; i < s.Count; i++) {
						if (Vector3.Distance (chassis.transform.position, s [i].transform.position) < 4.8f) {												
								if (MainController.ismusic) {
										SoundScript.soundObject.audio.PlayOneShot (SoundScript.doorslam_low);
								}
								g1.SetActive (true);
								g2.SetActive (true);								
								x = 1;
								break;
						}		
				}

				if (x == 0) {
						yield return null;
						StartCoroutine (DoorActivate (gameObject));
				}	
								

		}
}
