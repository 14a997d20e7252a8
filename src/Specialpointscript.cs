/*
 * Tracks which scene marker, among those listed for the current level and sublevel, the player's
 * kart is touching, and exposes it through static fields. Start clears the shared static tables
 * and fills them with scene objects looked up by name, one list per sublevel under each level
 * entry. It then reads the level and sublevel from single digits in the loaded scene name. Each
 * frame, Update compares the kart's position with the current sublevel's markers and stores a
 * nearby one in buffer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Specialpointscript : MonoBehaviour {

	/// <summary>
	/// Static so other scripts can read it; the kart-swap code in VehicleSelcetionGame replaces it
	/// when a different kart is chosen.
	/// </summary>
	public static GameObject chassis=null;
	/// <summary>
	/// Only assigned, never cleared, in Update, so it keeps the last marker touched until Start
	/// runs again.
	/// </summary>
	public static GameObject buffer=null;
	int level = 0;
	int sublevel = 0;
	/// <summary>
	/// Indexed as [level][sublevel][marker].
	/// </summary>
	public static List<List<List<GameObject>>> special_names = new List<List<List<GameObject>>>();
	public static List<List<List<GameObject>>> special_names_static = new List<List<List<GameObject>>>();
	public static List<List<List<GameObject>>> spawn_names = new List<List<List<GameObject>>>();
	/// <summary>
	/// One counter per sublevel, all starting at zero.
	/// </summary>
	public static List<List<int>> cheesecount_check = new List<List<int>>();



	void Start () {
		buffer = null;
		special_names.Clear ();
		special_names_static.Clear ();
		cheesecount_check.Clear ();
		spawn_names.Clear ();
		// The kart is found by its exact name, "KartParentSmall" followed by the selected vehicle
		// number.
		chassis = GameObject.Find("KartParentSmall" + VehicleSelection.vehicle_number);

		// level 1
		cheesecount_check.Add(new List<int>(new[]{0,0,0,0,0}));
		special_names.Add (new List<List<GameObject>> (new[] {
			new List<GameObject> (new[] {GameObject.Find ("special0"),GameObject.Find ("special1")}),
			new List<GameObject> (new[] {GameObject.Find ("special0"),GameObject.Find ("special1")}),
			new List<GameObject> (new[] {GameObject.Find ("special0"),GameObject.Find ("special1"),GameObject.Find ("special2")}),
			new List<GameObject> (),
			new List<GameObject> (),
		}));
		special_names_static.Add (new List<List<GameObject>>(new[]{
			new List<GameObject> (new[] {GameObject.Find ("special0"),GameObject.Find ("special1")}),
			new List<GameObject> (new[] {GameObject.Find ("special0"),GameObject.Find ("special1")}),
			new List<GameObject> (new[] {GameObject.Find ("special0"),GameObject.Find ("special1"),GameObject.Find ("special2")}),
			new List<GameObject> (),
			new List<GameObject> (),
		}));
		spawn_names.Add (new List<List<GameObject>>(new[]{
			new List<GameObject>(new[]{GameObject.Find("spstart1")}),
			new List<GameObject>(new[]{GameObject.Find("spstart1"),GameObject.Find("spstart2")}),
			new List<GameObject>(new[]{GameObject.Find("spstart1")}),
			new List<GameObject>(new[]{GameObject.Find("spstart1")}),
			new List<GameObject>(new[]{GameObject.Find("spstart1"),GameObject.Find("spstart2"),GameObject.Find("spstart3")})
		}));

		string name = Application.loadedLevelName;
		// The seventh and ninth characters of the scene name must be digits, or int.Parse throws.
		// For example, a '0' and a '2' give level 0 and sublevel 2.
		level = int.Parse(""+name[6]);
		sublevel = int.Parse(""+name[8]);



	}
	
	// Update is called once per frame
	void Update () {
		// If several markers are within range, the last one in the list wins.
		for (int i = 0; i < special_names [level][sublevel].Count; i++){
			if( Vector3.Distance(special_names[level][sublevel][i].transform.position,chassis.transform.position) < 0.7f){
				buffer=special_names[level][sublevel][i];
			}
		}

	}
}
