/*
 * Runs the kart shop, where a camera scrolls between kart display points and the player buys
 * upgrades or karts with cheese. A click on the "r_previous" or "r_next" collider starts a camera
 * glide between two markers, which Update interpolates while state is 1 or 2. While idle and with
 * the shop container moved off x = 0, OnGUI draws the upgrade, buy, use and back buttons for the
 * kart at index. Every purchase deducts from PlayerProperties.cheesecount_total and saves the new
 * totals through PlayerPrefs. Choosing a different kart spawns its prefab in place of the old one,
 * and assignnew repoints the static kart references held by other scripts.
 */
using UnityEngine;

public class VehicleSelcetionGame : MonoBehaviour {

	public GUIStyle items_style;
	public GUIStyle item_style2;
	/// <summary>
	/// Selected kart, from 0 to total; it wraps around at both ends.
	/// </summary>
	public static int index=0;
	float lerp_float = 0.0f;
	float scroll_speed = 2.3f;
	
	Camera vehicle_cam=null;
	Camera cam=null;
	/// <summary>
	/// Holds total + 1 markers (c0 to c6), because the loop in Start runs up to and including
	/// total.
	/// </summary>
	GameObject[] checkpoints = new GameObject[7];
	GameObject current_g;
	GameObject prev_g;
	GameObject next_g;
	public static int vehicle_number = 0;
	public static int total=6;
	/// <summary>
	/// Stays at -1 until Start runs, so neither Update nor OnGUI acts before then.
	/// </summary>
	public static int state = -1;   // 0 ready to move, 1 scroll left, 2 scroll right
	GameObject r_previous=null;
	GameObject r_next=null;

	public static GameObject lockscreen=null;

	Ray r;
	RaycastHit hitinfo;
	TextMesh cost_text=null;
	TextMesh cheese_total_text=null;


	// Use this for initialization
	void Start () {
		index = 0;
		state = 0;
		cost_text = GameObject.Find("r_cost_text").GetComponent<TextMesh>();
		cheese_total_text = GameObject.Find("r_cheesetotal_text").GetComponent<TextMesh>();
		lockscreen = GameObject.Find ("lockscreen");
		// The lockscreen is looked up while still active, since GameObject.Find does not return
		// inactive objects, and then hidden.
		lockscreen.SetActive(false);
		r_previous = GameObject.Find("r_previous");
		r_next = GameObject.Find("r_next");

		// locate the markers
		for (int i = 0; i <= total; i++) {
			checkpoints [i] = GameObject.Find ("c" + i);
		}
		// initialiase variables for wherever the camera is to go 
		cam = GameObject.Find("reportcam").camera;
		vehicle_cam = GameObject.Find ("vehicle_cam").camera;
		// current_g is the start of a glide, and prev_g or next_g is its end.
		prev_g = checkpoints [0];
		next_g = checkpoints [1];
		current_g = checkpoints [0];
	}
	
	// Update is called once per frame
	void Update () {
		if (state == 1) {
			// lerp_float grows by deltaTime × 2.3, so a glide lasts about 1 / 2.3 ≈ 0.43 s before
			// the state returns to 0.
			if (lerp_float < 1.0f) {
				vehicle_cam.transform.position= Vector3.Lerp (current_g.transform.position, prev_g.transform.position, lerp_float);
				vehicle_cam.transform.rotation= Quaternion.Slerp (current_g.transform.rotation, prev_g.transform.rotation, lerp_float);
				lerp_float += Time.deltaTime*scroll_speed;
			}
			if (lerp_float >= 1.0f){
				lerp_float = 0.0f;
				state = 0;
			}
		} else if (state == 2) {
			if (lerp_float < 1.0f) {
				vehicle_cam.transform.position= Vector3.Lerp (current_g.transform.position, next_g.transform.position, lerp_float);
				vehicle_cam.transform.rotation= Quaternion.Slerp (current_g.transform.rotation, next_g.transform.rotation, lerp_float);
				lerp_float += Time.deltaTime*scroll_speed;
			}			
			if (lerp_float >= 1.0f){
				lerp_float = 0.0f;
				state = 0;
			}
		}


		// Clicks are only read while idle, so a glide cannot be interrupted.
		if (state == 0 && Input.GetMouseButtonUp (0)) {
			r=cam.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(r, out hitinfo)) {
				if(hitinfo.collider.name=="r_previous"){
					// Going back from kart 0 wraps to kart 6, gliding from c0 to c6.
					if(index!=0){
						prev_g=checkpoints[index-1];
						current_g=checkpoints[index];
						index--;
						state=1;
					}else {
						prev_g=checkpoints[total];
						current_g=checkpoints[0];
						index=total;
						state=1;
					}
					// The price and lockscreen are cleared during the glide; OnGUI only runs its
					// logic while state is 0, so it restores them for a locked kart once the glide
					// ends.
					cost_text.text = "";
					lockscreen.SetActive(false);
				}else if(hitinfo.collider.name=="r_next"){
					// Going forward from kart 6 wraps to kart 0.
					if(index!=total){
						next_g=checkpoints[index+1];
						current_g=checkpoints[index];
						index++;
						state=2;
					}else {
						next_g=checkpoints[0];
						current_g=checkpoints[total];
						index=0;
						state=2;
					}
					cost_text.text = "";
					lockscreen.SetActive(false);
				}
			}
		}
	}

	void OnGUI(){
		GUI.backgroundColor=Color.clear;
		// The back button puts r_container back at x = 0, which hides all of this GUI.
		if (MainController.r_container.transform.localPosition.x!=0.0f&&state==0){
			// When the kart is still locked, the upgrade buttons are drawn lower and clicking them
			// does nothing.
			if(!lockscreen.activeInHierarchy){
				// cheese_lock[index] counts the levels already bought, and it also selects the
				// next price as cheese_cost[index, cheese_lock[index]]. The button disappears once
				// the maximum is reached.
				if(VehicleSelection.cheese_lock[index]<VehicleSelection.cheese_lock_max[index]){
					if(GUI.Button(new Rect(Screen.width/4.4f,Screen.height/20,VehicleSelection.items_width,VehicleSelection.items_height),VehicleSelection.tex_cheese[index])){
						// Example: with 500 cheese and a price of 200, the total becomes 300 and
						// is saved under "cheese_total". For kart 2 the level count is saved under
						// "cheese_lock2".
						if(PlayerProperties.cheesecount_total >= VehicleSelection.cheese_cost[index,VehicleSelection.cheese_lock[index]]){
							PlayerProperties.cheesecount_total -= VehicleSelection.cheese_cost[index,VehicleSelection.cheese_lock[index]];
							PlayerPrefs.SetInt("cheese_total",PlayerProperties.cheesecount_total);
							cheese_total_text.text = ""+PlayerProperties.cheesecount_total;
							VehicleSelection.cheese_lock[index]++;
							PlayerPrefs.SetInt("cheese_lock"+index, VehicleSelection.cheese_lock[index]);
							Debug.Log("cheese_lock[index]  " + VehicleSelection.cheese_lock[index]);
						}
					}
					// A second button in items_style serves as the price label beside the icon.
					GUI.Button(new Rect(Screen.width/4f,Screen.height/20,VehicleSelection.items_width,VehicleSelection.items_height),""+VehicleSelection.cheese_cost[index,VehicleSelection.cheese_lock[index]],items_style);
				}
				// The life upgrade follows the same buy, deduct and save pattern, using the
				// "life_lock" keys.
				if(VehicleSelection.life_lock[index]<VehicleSelection.life_lock_max[index]){
					if(GUI.Button(new Rect(Screen.width/1.9f,Screen.height/20,VehicleSelection.items_width,VehicleSelection.items_height),VehicleSelection.tex_life[index])){
						if(PlayerProperties.cheesecount_total >= VehicleSelection.life_cost[index,VehicleSelection.life_lock[index]]){
							PlayerProperties.cheesecount_total -= VehicleSelection.life_cost[index,VehicleSelection.life_lock[index]];
							PlayerPrefs.SetInt("cheese_total",PlayerProperties.cheesecount_total);
							cheese_total_text.text = ""+PlayerProperties.cheesecount_total;
							VehicleSelection.life_lock[index]++;
							PlayerPrefs.SetInt("life_lock"+index, VehicleSelection.life_lock[index]);
						}
					}
					GUI.Button(new Rect(Screen.width/1.8f,Screen.height/20,VehicleSelection.items_width,VehicleSelection.items_height),""+VehicleSelection.life_cost[index,VehicleSelection.life_lock[index]],items_style);
				}
				// The distance upgrade sits at a fixed y of 285 pixels rather than a share of the
				// screen height.
				if(VehicleSelection.dist_lock[index]<VehicleSelection.dist_lock_max[index]){
					if(GUI.Button(new Rect(Screen.width-Screen.width/2.8f,285.0f,VehicleSelection.items_width,VehicleSelection.items_height),VehicleSelection.tex_dist[index])){
						if(PlayerProperties.cheesecount_total >= VehicleSelection.dist_cost[index,VehicleSelection.dist_lock[index]]){
							PlayerProperties.cheesecount_total -= VehicleSelection.dist_cost[index,VehicleSelection.dist_lock[index]];
							PlayerPrefs.SetInt("cheese_total",PlayerProperties.cheesecount_total);
							cheese_total_text.text = ""+PlayerProperties.cheesecount_total;
							VehicleSelection.dist_lock[index]++;
							PlayerPrefs.SetInt("dist_lock"+index, VehicleSelection.dist_lock[index]);
						}
					}
					GUI.Button(new Rect(Screen.width-Screen.width/2.8f,285.0f,VehicleSelection.items_width,VehicleSelection.items_height),""+VehicleSelection.dist_cost[index,VehicleSelection.dist_lock[index]],items_style);
				}
			}else{
				if(VehicleSelection.cheese_lock[index]<VehicleSelection.cheese_lock_max[index]){
					if(GUI.Button(new Rect(Screen.width/4.4f,Screen.height/12,VehicleSelection.items_width,VehicleSelection.items_height),VehicleSelection.tex_cheese[index])){

					}
					GUI.Button(new Rect(Screen.width/4f,Screen.height/12,VehicleSelection.items_width,VehicleSelection.items_height),""+VehicleSelection.cheese_cost[index,VehicleSelection.cheese_lock[index]],items_style);
				}
				if(VehicleSelection.life_lock[index]<VehicleSelection.life_lock_max[index]){
					if(GUI.Button(new Rect(Screen.width/1.9f,Screen.height/12,VehicleSelection.items_width,VehicleSelection.items_height),VehicleSelection.tex_life[index])){

					}
					GUI.Button(new Rect(Screen.width/1.8f,Screen.height/12,VehicleSelection.items_width,VehicleSelection.items_height),""+VehicleSelection.life_cost[index,VehicleSelection.life_lock[index]],items_style);
				}
				if(VehicleSelection.dist_lock[index]<VehicleSelection.dist_lock_max[index]){
					if(GUI.Button(new Rect(Screen.width-Screen.width/2.8f,285.0f,VehicleSelection.items_width,VehicleSelection.items_height),VehicleSelection.tex_dist[index])){

					}
					GUI.Button(new Rect(Screen.width-Screen.width/2.8f,285.0f,VehicleSelection.items_width,VehicleSelection.items_height),""+VehicleSelection.dist_cost[index,VehicleSelection.dist_lock[index]],items_style);
				}
			}

			// A stored value of 1 marks the kart as locked. GetInt returns 0 for a missing key, so
			// a kart without the key counts as unlocked.
			if(PlayerPrefs.GetInt("lock_vehicle"+index) == 1){
				lockscreen.SetActive(true);
				cost_text.text = ""+VehicleSelection.cost[index];
				if(GUI.Button(new Rect(Screen.width-Screen.width/6*VehicleSelection.width_f,Screen.height-Screen.height/3,Screen.width/6*VehicleSelection.width_f,Screen.width/10*VehicleSelection.height_f),VehicleSelection.buy_tex)){
					if(PlayerProperties.cheesecount_total >= VehicleSelection.cost[index]){
						// Setting the value to 0 unlocks the kart, so from the next OnGUI pass the
						// use button replaces the buy button.
						PlayerPrefs.SetInt("lock_vehicle"+index,0);
						PlayerProperties.cheesecount_total -= VehicleSelection.cost[index];
						PlayerPrefs.SetInt("cheese_total",PlayerProperties.cheesecount_total);
						cheese_total_text.text = ""+PlayerProperties.cheesecount_total;
					}
				}
			}else{
				lockscreen.SetActive(false);
				cost_text.text = "";
				if(GUI.Button(new Rect(Screen.width-Screen.width/6*VehicleSelection.width_f,Screen.height-Screen.height/3,Screen.width/6*VehicleSelection.width_f,Screen.width/10*VehicleSelection.height_f),VehicleSelection.use_tex)){
					// Choosing the kart already in use only closes the shop; a different kart is
					// swapped in first.
					if(VehicleSelection.vehicle_number!=index){
						VehicleSelection.vehicle_number = index;
						Debug.Log("index use "+index);
						// The prefab is loaded from Resources by name. It is renamed without
						// Unity's "(Clone)" suffix so that lookups by "KartParentSmall" + number,
						// as in Specialpointscript.Start, still find it.
						GameObject newkart = (GameObject) Instantiate(Resources.Load("KartParentSmall" + VehicleSelection.vehicle_number));
						newkart.name = "KartParentSmall" + VehicleSelection.vehicle_number;
						Debug.Log(newkart.name + "      newkart");
						// The new kart takes the old kart's position, rotation and parent before
						// the old one is destroyed.
						newkart.transform.position = CarMoveS.chassis.transform.position;
						newkart.transform.rotation = CarMoveS.chassis.transform.rotation;
						newkart.transform.parent = CarMoveS.chassis.transform.parent;
						Destroy(CarMoveS.chassis);
						
						// Without this, the other scripts would keep pointing at the destroyed
						// kart.
						assignnew(newkart);
						MainController.reportcam.transform.localScale = Vector3.zero;
						MainController.r_gameover_menu.transform.localScale = Vector3.zero;
						MainController.r_container.transform.localPosition = Vector3.zero;
						MainController.Reset();
						// The shop is hidden and MainController is reset, then put into state 10
						// as it is on both use paths.
						MainController.state = 10;
						Debug.Log ("state10 vehicle use button");
					}else{

						MainController.reportcam.transform.localScale = Vector3.zero;
						MainController.r_gameover_menu.transform.localScale = Vector3.zero;
						MainController.r_container.transform.localPosition = Vector3.zero;
						MainController.Reset();
						MainController.state = 10;
					}
				}
			}

			// Leaving the shop moves r_container back to x = 0, which stops this GUI from drawing.
			if(GUI.Button(new Rect(0.0f,Screen.height-Screen.height/3,Screen.width/6*VehicleSelection.width_f,Screen.width/10*VehicleSelection.height_f),VehicleSelection.back_tex)){
				MainController.r_container.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
				lockscreen.SetActive(false);
				// Leaving the shop resets the selection, and the camera with it, to the first kart.
				index = 0;
				state = 0;
				vehicle_cam.transform.position = checkpoints[0].transform.position;
				vehicle_cam.transform.rotation = checkpoints[0].transform.rotation;

			}

		}
	}

	/// <summary>
	/// Points every static kart reference in the other scripts at g. g must have a child named
	/// "dummyspherepos", otherwise reading .gameObject on the missing child throws a
	/// NullReferenceException.
	/// </summary>
	void assignnew(GameObject g){
		CameraAngleChange.chassis = g;
		SelfRotate.chassis = g;
		CarMoveS.chassis = g;
		DirectionTest.kart = g;
		DirectionTest2.kart = g;
		DirectionTest3.kart = g;
		DirectionTest3.spos = g.transform.FindChild("dummyspherepos").gameObject;
		AnimDoorL.chassis = g;
		AnimDoorR.chassis = g;
		CuttingRing.chassis = g;
		FanSpin.chassis = g;
		SpiraxRotate.chassis = g;
		// The follow camera is only retargeted if the main camera has a SmoothFollow2cs component.
		if (Camera.main.GetComponent<SmoothFollow2cs>()) {
			Camera.main.GetComponent<SmoothFollow2cs>().objectToFollow = g.transform;
		}
		SpawnpointRecogniser.chassis = g;
		Specialpointscript.chassis = g;
		wheelrotation.chassis = g;
		wheelrotationnoturn.chassis = g;
	}


}
