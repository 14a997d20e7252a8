/*
 * Runs one kart scene as a state machine driven by the static integer `state`. OnGUI reads it each
 * GUI event: 0 shows the title backdrop until a tap starts a countdown, 1 turns on physics and the
 * follow camera and moves to 2 (driving), and 3 through 10 open game-over, crash or checkpoint
 * report menus or respawn the chassis. Report menus are shown by scaling the report camera and a
 * menu object from zero to one, and their buttons are found by raycasting each tap through that
 * camera. Almost all fields are static, so they are shared with CarMoveS, Specialpointscript and
 * the direction-test scripts, and they outlive scene loads; Reset and state_init put them back.
 * Only the kart instance whose name matches the selected vehicle runs Start, and it destroys the
 * other karts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
	public static GameObject _AdController;
	/// <summary>
	/// Style for the "Press Back Again To Exit" label drawn while backcount is 1.
	/// </summary>
	public GUIStyle backstyle;

	Texture2D menu_back;
	Texture2D theEnd;
	Texture2D crashed;
	Texture2D felldown;
	Texture2D checkpoint_success;
	Texture2D checkpoint_failure;
	Texture2D game_completed;
	Texture2D checkpoint_reached;
	/// <summary>
	/// Sized in Start by total_sublevels[level], which is 5 for level 0; only the first two slots
	/// get textures.
	/// </summary>
	Texture2D[] sector_completed;

	GameObject cam;
	/// <summary>
	/// Static reference kept after Start hides the object, because GameObject.Find cannot locate an
	/// inactive object later; state 1 and state_init re-enable it through this field.
	/// </summary>
	static GameObject controls;
	
	/// <summary>
	/// Chooses which difficulty marker objects Start leaves active: 1 keeps only difficulty1, 2
	/// keeps 1 and 2, and 3 keeps all three.
	/// </summary>
	public static int difficulty = 1;
	public static int difficulty_int = 0;
	
	public static GameObject difficulty_increased_text;
	public static GameObject pause_alert;
	
	/// <summary>
	/// If true when Start runs, the difficulty text is left visible and the flag is cleared, so the
	/// notice lasts for one scene load only.
	/// </summary>
	public static bool difficulty_increase = false;

	/// <summary>
	/// Set to 1 when a game-over or checkpoint report opens or state 8 respawns; cleared by Reset
	/// and state_init.
	/// </summary>
	public static int gameover = 0;
	/// <summary>
	/// Both level and sublevel are parsed in Start from single characters of the scene name and
	/// index the Specialpointscript lists.
	/// </summary>
	public static int level = 0;
	public static int sublevel = 0;
	public static int total_levels = 1;
	public static int[] total_sublevels;
	
	public static bool ismusic = true;

	public static GameObject[] cheese_particle;
	public static GameObject[] armor_particle;
	public static GameObject[] boost_particle;
	public static GameObject[] heart_particle;

	/// <summary>
	/// Main state value read by OnGUI; 100 is a holding value set by the countdowns, and no branch
	/// handles it.
	/// </summary>
	public static int state = 0;
	public static int state_start_int = 0;

	public static GameObject[] pickup_render;
	
	/// <summary>
	/// Its x scale doubles as a flag: while it is not 1, the report branch for the current state
	/// has not run its one-time setup yet.
	/// </summary>
	public static GameObject reportcam;
	
	public static GameObject r_play;
	public static GameObject r_checkpoint_menu;
	public static GameObject r_crashed_menu;
	public static GameObject r_gameover_menu;
	
	public static GameObject r_menu1;
	public static GameObject r_menu2;
	public static GameObject r_back;
	
	public static GameObject r_container;
	public static GameObject r_pic;
	
	public static TextMesh r_areacovered;
	public static TextMesh r_cheese_total;
	
	public static TextMesh r_cheese_checkpoint;
	public static TextMesh r_distance_checkpoint;
	
	public static TextMesh r_cheese_gameover;
	public static TextMesh r_distance_gameover;
	public static TextMesh r_bonuscheese_gameover;
	public static TextMesh r_score_gameover;
	public static TextMesh r_highscore_gameover;

	public static TextMesh r_distance_gameover_label;
	public static TextMesh r_bonuscheese_gameover_label;
	public static TextMesh r_score_gameover_label;
	public static TextMesh r_highscore_gameover_label;

	public static GameObject r_cheese_gameover_label;
	
	public static GameObject r_back_gameover;
	public static GameObject r_restart_gameover;
	public static GameObject r_buy_gameover;
	
	public static TextMesh r_life_crashed;

	public static GameObject r_ok_crashed;
	public static GameObject r_ok_checkpoint;
	
	/// <summary>
	/// Reused for every tap on a report menu; the hit collider's object is compared with the button
	/// objects.
	/// </summary>
	public static Ray r_ray;
	public static RaycastHit r_hitinfo;
	
	public static int current_percentpoints = 0;
	public static int total_percentpoints = 89;
	public static float percent_covered = 0;
	
	public static bool ObstacleReposition;
	
	GameObject difficulty1;
	GameObject difficulty2;
	GameObject difficulty3;
	
	public static Texture2D r_crashed_tex;
	public static Texture2D r_mined_tex;
	public static Texture2D r_trapped_tex;
	public static Texture2D r_drowned_tex;
	public static Texture2D r_felldown_tex;
	public static Texture2D r_tripped_tex;
	public static Texture2D r_checkpoint_tex;
	
	
	/// <summary>
	/// Started after each banner ad is shown; hides the banner eight seconds later.
	/// </summary>
	IEnumerator BannerStop()
	{
		yield return new WaitForSeconds (8);
		TaltetixFacade.Instance.HideAd (AD_MODE.BANNER);
	}

	/// <summary>
	/// Returns per-run state to its starting values after any respawn. The controls that the menus
	/// hid and the pickups are shown again, the spawn-point flags and wrong-way flags are cleared,
	/// the spawn doors are hidden and the direction test restarts. The caller must set 'state' and
	/// place the chassis first.
	/// </summary>
	public static void state_init()
	{
		TaltetixFacade.Instance.SetAdEnabled(true);

		ObstacleReposition = false;

		gameover = 0;
		backcount = 0;
		
		state_start_int = 0;
		
		CarMoveS.pausecheck_bool = false;
		pause_alert.SetActive(false);
		controls.SetActive(true);
		
		// With no special points left for this sublevel, the shared buffer is cleared.
		if (Specialpointscript.special_names[level][sublevel].Count == 0)
		{
			Specialpointscript.buffer = null;
		}
		
		// Turns every pickup renderer back on, so pickups hidden during the last run are visible
		// again.
		for (int i = 0; i < pickup_render.Length; i++)
		{
			if (!pickup_render[i].renderer.enabled)
			{
				pickup_render[i].renderer.enabled = true;
			}
		}
		
		// Clears every spawn-point mark; CrashMenuFunction and state 10 only choose spawn points
		// marked 1, so none qualify again until they are marked anew. Both door children are
		// looked up by name and must exist on each spawn point.
		for (int i = 0; i < CarMoveS.spawnpoints.Length; i++)
		{
			CarMoveS.spawnpoint_int[i] = 0;
			
			GameObject left = CarMoveS.spawnpoints[i].transform.FindChild("anim_door2_l").gameObject;
			GameObject right = CarMoveS.spawnpoints[i].transform.FindChild("anim_door2_r").gameObject;
			
			left.SetActive(false);
			right.SetActive(false);
		}
		
		
		if (DirectionTest2.wrongway)
		{
			DirectionTest2.wrongway.SetActive(false);
		}
		
		// Restarts the direction test from a clean state, with its timer starting at the current
		// real time.
		DirectionTest3.current = null;
		DirectionTest3.create = true;
		DirectionTest3.t = Time.realtimeSinceStartup;
		DirectionTest3.timelimit = 1.0f;
		DirectionTest3.state = 0;
		DirectionTest3.entry = 0;
		
		for (int i = 0; i < CarMoveS.wrongwaychecks.Length; i++)
		{
			CarMoveS.wrongwaychecksint[i] = 0;
		}
	}
	
	IEnumerator Maketrue_state_start_int()
	{
		yield return new WaitForSeconds(1);
		state_start_int = 2;
	}
	
	
	/// <summary>
	/// Caches the report-menu text and button objects by name. GameObject.Find only returns active
	/// objects, so each must be active when Start runs, or GetComponent on the null result throws.
	/// </summary>
	private void menuitemsinit()
	{
		current_percentpoints = 0;
		
		r_pic = GameObject.Find("r_pic");
		r_areacovered = GameObject.Find("r_areacovered").GetComponent<TextMesh>();
		r_cheese_total = GameObject.Find("r_cheese_total").GetComponent<TextMesh>();
		
		r_cheese_checkpoint = GameObject.Find("r_cheese_checkpoint").GetComponent<TextMesh>();
		r_distance_checkpoint = GameObject.Find("r_distance_checkpoint").GetComponent<TextMesh>();
		
		r_cheese_gameover = GameObject.Find("r_cheese_gameover").GetComponent<TextMesh>();
		r_distance_gameover = GameObject.Find("r_distance_gameover").GetComponent<TextMesh>();
		r_bonuscheese_gameover = GameObject.Find("r_bonuscheese_gameover").GetComponent<TextMesh>();
		r_score_gameover = GameObject.Find("r_score_gameover").GetComponent<TextMesh>();
		r_highscore_gameover = GameObject.Find("r_highscore_gameover").GetComponent<TextMesh>();
		
		r_distance_gameover_label = GameObject.Find("r_distance_gameover_label").GetComponent<TextMesh>();
		r_bonuscheese_gameover_label = GameObject.Find("r_bonuscheese_gameover_label").GetComponent<TextMesh>();
		r_score_gameover_label = GameObject.Find("r_score_gameover_label").GetComponent<TextMesh>();
		r_highscore_gameover_label = GameObject.Find("r_highscore_gameover_label").GetComponent<TextMesh>();

		r_life_crashed = GameObject.Find("r_life_crashed").GetComponent<TextMesh>();
		
		r_cheese_gameover_label = GameObject.Find("r_cheese_gameover_label");
		r_back_gameover = GameObject.Find("r_back_gameover");
		r_restart_gameover = GameObject.Find("r_restart_gameover");
		r_buy_gameover = GameObject.Find("r_buy_gameover");
		
	}
	
	// Use this for initialization
	void Start()
	{
		// A fixed 30 fps also keeps the per-frame step in GameoverItemsScaleup near 0.1.
		Application.targetFrameRate = 30;

		TaltetixFacade.Instance.SetAdEnabled(true);

		if (transform.name == "KartParentSmall" + VehicleSelection.vehicle_number)
		{
			// Found while still active so the reference survives, then hidden until the countdown
			// finishes.
			if (GameObject.Find("controls"))
			{
				controls = GameObject.Find("controls");
				controls.SetActive(false);
			}
			for (int i = 0; i <= VehicleSelection.total; i++)
			{
				if (i != VehicleSelection.vehicle_number)
				{
					Destroy(GameObject.Find("KartParentSmall" + i));
				}
			}
			
			if (GameObject.Find("pause_alert"))
			{
				pause_alert = GameObject.Find("pause_alert");
				pause_alert.SetActive(false);
			}
			
			if (!difficulty_increase)
			{
				if (GameObject.Find("difficulty_increased_text"))
				{
					difficulty_increased_text = GameObject.Find("difficulty_increased_text");
					difficulty_increased_text.SetActive(false);
				}
			}
			else
			{
				difficulty_increase = false;
			}

			menuitemsinit();
	
			r_pic = GameObject.Find("r_pic");
	
			r_crashed_tex = (Texture2D) Resources.Load("crashed");
			r_mined_tex = (Texture2D) Resources.Load("mined");
			r_trapped_tex = (Texture2D) Resources.Load("trapped");
			r_drowned_tex = (Texture2D) Resources.Load("drowned");
			r_felldown_tex = (Texture2D) Resources.Load("felldown");
			r_tripped_tex = (Texture2D) Resources.Load("tripped");
			r_checkpoint_tex = (Texture2D) Resources.Load("checkpointsuccess");
			
			ObstacleReposition = false;
			
			gameover = 0;
			backcount = 0;
			
			// Seeds the stored high score with 0 on first launch so CheckHighscore always has a
			// value to compare.
			if (!PlayerPrefs.HasKey("highscore"))
			{
				PlayerPrefs.SetFloat("highscore", 0);
				PlayerProperties.score = 0;
			}
			
			reportcam = GameObject.Find("reportcam");
	
			r_play = GameObject.Find("r_play");
			
			r_menu1 = GameObject.Find("r_menu1");
			r_menu2 = GameObject.Find("r_menu2");
			r_back = GameObject.Find("r_back");
			
			r_container = GameObject.Find("r_container");
			r_checkpoint_menu = GameObject.Find("r_checkpoint_menu");
			r_crashed_menu = GameObject.Find("r_crashed_menu");
			r_gameover_menu = GameObject.Find("r_gameover_menu");
			
			r_ok_crashed = GameObject.Find("r_ok_crashed");
			r_ok_checkpoint = GameObject.Find("r_ok_checkpoint");
			
			
			state_start_int = 0;
			
			Specialpointscript.buffer = null;
			
			// The scene name must put digits at indexes 6 and 8: "scener0s0" gives level 0 and
			// sublevel 0. A non-digit there makes int.Parse throw.
			string scene = Application.loadedLevelName;
			
			
			level = int.Parse("" + (scene[6]));
			sublevel = int.Parse("" + (scene[8]));
			
	
			cheese_particle = GameObject.FindGameObjectsWithTag("cheese_particle");
			armor_particle = GameObject.FindGameObjectsWithTag("armor_particle");
			boost_particle = GameObject.FindGameObjectsWithTag("boost_particle");
			heart_particle = GameObject.FindGameObjectsWithTag("heart_particle");
			
			pickup_render = GameObject.FindGameObjectsWithTag("pickup_render");
			
			// The array is sized by total_levels as it stands before the next line resets it to 1;
			// slot 0 then holds 5 sublevels.
			total_sublevels = new int[total_levels];
			
			total_levels = 1;
			
			total_sublevels[0] = 5;
	
			cam = Camera.main.gameObject;
			
			menu_back = (Texture2D) Resources.Load("menu_back");
			theEnd = (Texture2D) Resources.Load("theEnd");
			crashed = (Texture2D) Resources.Load("crashed");
			felldown = (Texture2D) Resources.Load("felldown");
			
			checkpoint_success = (Texture2D) Resources.Load("checkpoint_success");
			checkpoint_failure = (Texture2D) Resources.Load("checkpoint_failure");
			game_completed = (Texture2D) Resources.Load("game_completed");
			checkpoint_reached = (Texture2D) Resources.Load("checkpoint_reached");
			sector_completed = new Texture2D[total_sublevels[level]];
			sector_completed[0] = (Texture2D) Resources.Load("sector1completed");
			sector_completed[1] = (Texture2D) Resources.Load("sector2completed");
			
			
			difficulty1 = GameObject.Find("difficulty1");
			difficulty2 = GameObject.Find("difficulty2");
			difficulty3 = GameObject.Find("difficulty3");
			
			// Markers above the current difficulty are hidden; the null checks skip markers
			// missing from the scene.
			if (difficulty == 1)
			{
				if (difficulty2) { difficulty2.SetActive(false); }
				if (difficulty3) { difficulty3.SetActive(false); }
			}
			else if (difficulty == 2)
			{
				if (difficulty3) { difficulty3.SetActive(false); }
			}
			else if (difficulty == 3)
			{
				
			}
			
			// The car is initialised and then paused, so it cannot move until state 1 calls
			// OnResumeGame.
			CarMoveS.Init();
			CarMoveS.OnPauseGame();
			
			if (state == 6)
			{
			}
		}
	}
	
	/// <summary>
	/// Restores the run-wide statics to their first-run values; used by the R key and the game-over
	/// restart button before a new run. Spawn-point counters go back to 0 with 3 checks.
	/// </summary>
	public static void Reset()
	{
		PlayerProperties.init();
		
		state = 0;
		
		level = 0;
		sublevel = 0;
		
		total_levels = 1;
		
		state_start_int = 0;
		
		CarMoveS.gravity_state = 0;
		CarMoveS.pausecount = 0;
		CarMoveS.pausecheck_bool = false;
		
		CarMoveS.spawnpoint_count = 0;
		CarMoveS.total_spawnpoint_checks = 3;
		
		gameover = 0;
		
		ObstacleReposition = false;
	}
	
	/// <summary>
	/// Two-press exit on the back key: 0 is idle, and 1 means one press was seen and a second
	/// within four seconds leaves the scene.
	/// </summary>
	public static int backcount = 0;
	
	
	/// <summary>
	/// Disarms the exit after four seconds if no second press has cleared it already.
	/// </summary>
	private IEnumerator BackCoroutine()
	{
		yield return new WaitForSeconds(4);
		
		if (backcount == 1)
		{
			backcount = 0;
		}
	}
	
	
	// Update is called once per frame
	void Update()
	{
		if (backcount == 0)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				backcount = 1;
				StartCoroutine(BackCoroutine());
			}
		}
		else if (backcount == 1)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				backcount = 0;
				// Random.Range with int bounds excludes the upper bound, so it returns 1, 2 or 3:
				// a full-screen ad one time in three, otherwise a banner hidden later by
				// BannerStop.
				if (UnityEngine.Random.Range(1,4) == 1)
				{
					TaltetixFacade.Instance.ShowAd(AD_MODE.FULL, AD_POS.MIDDLE_CENTER);
				}
				else
				{
					TaltetixFacade.Instance.ShowAd(AD_MODE.BANNER, AD_POS.BOTTOM_CENTER);
					StartCoroutine( BannerStop() );
				}
				Application.LoadLevel(0);
			}
		}
		
		
		// Hides the report view, clears the statics and reloads the first scene when R is
		// released.
		if (Input.GetKeyUp(KeyCode.R))
		{
			reportcam.transform.localScale = Vector3.zero;
			r_gameover_menu.transform.localScale = Vector3.zero;
			
			Reset();
			
			Application.LoadLevel("scener0s0");
		}
		
		
		if (state == 0)
		{
		}
	}
	
	
	/// <summary>
	/// OnGUI can run more than once per frame (layout and repaint events), so each report branch
	/// guards its setup with the report camera scale and each tap path changes state before
	/// returning.
	/// </summary>
	void OnGUI()
	{
		if (backcount == 1)
		{
			// Draws the prompt across the bottom tenth of the screen.
			GUI.Label(new Rect(0,Screen.height - (Screen.height / 10),Screen.width,Screen.height / 10),
				"Press Back Again To Exit",
				backstyle);
		}
		
		
		if (state == 0)
		{
			// Title screen: draws the backdrop, keeps the controls hidden and freezes the camera
			// body until a tap.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), menu_back);
			
			if (controls.activeInHierarchy) { controls.SetActive(false); }
			
			
			Camera.main.rigidbody.isKinematic = true;
			
			if (Input.GetMouseButtonUp(0))
			{
				// Count321Start sets state to 100 before its first yield, so a second OnGUI call
				// in the same frame no longer matches state 0 and does not start another
				// countdown.
				StartCoroutine(Count321Start());
			}
		}
		else
		{
			if (state == -1)
			{
			}
			else if (state == 1)
			{
				// Runs once per countdown: it frees the camera, attaches the follow script,
				// toggles the chassis body so physics restarts, resumes the car and moves on to 2.
				cam = Camera.main.gameObject;
				cam.rigidbody.isKinematic = false;
				
				Camera.main.gameObject.AddComponent<SmoothFollow2cs>();
				
				CarMoveS.chassis.rigidbody.isKinematic = true;
				CarMoveS.chassis.rigidbody.isKinematic = false;
				
				CarMoveS.OnResumeGame();
				
				controls.SetActive(true);
				
				state = 2;
			}
			else if (state == 2)
			{
				
			}
			else if (state == 3)
			{
				// Game over: the setup block runs once, because it sets the report camera scale to
				// 1.
				if (reportcam.transform.localScale.x != 1)
				{
					controls.SetActive(false);
					
					// Random.Range(1,9) gives 1 to 8, so a full-screen ad one time in eight,
					// otherwise a banner.
					if (UnityEngine.Random.Range(1,9) == 8)
					{
						TaltetixFacade.Instance.ShowAd(AD_MODE.FULL, AD_POS.MIDDLE_CENTER);
					}
					else
					{
						TaltetixFacade.Instance.ShowAd(AD_MODE.BANNER, AD_POS.BOTTOM_CENTER);
						Debug.Log("show game over");
						StartCoroutine( BannerStop() );
					}
					
					CarMoveS.pausecheck_bool = false;
					pause_alert.SetActive(false);
					
					gameover = 1;
					
					reportcam.transform.localScale = new Vector3(1,1,1);
				
					r_gameover_menu.transform.localScale = new Vector3(1,1,1);
					
					r_cheese_gameover.text = "" + PlayerProperties.cheesecount_per_sublevel;
					r_distance_gameover.text = "" + Mathf.Floor(PlayerProperties.distance) + " m";
					r_bonuscheese_gameover.text = "" + Mathf.Floor(PlayerProperties.distance / PlayerProperties.distance_cheese_divider);
					r_score_gameover.text = "0";
					// Score is the floor of total cheese plus floor(distance) divided by the
					// divider; with 40 cheese, 123.7 m and a divider of 10 this is floor(40 +
					// 12.3) = 52.
					PlayerProperties.score = (Mathf.Floor(PlayerProperties.cheesecount_total + (Mathf.Floor(PlayerProperties.distance) / PlayerProperties.distance_cheese_divider)));
					StartCoroutine(ScoreCoroutine(PlayerProperties.score, r_score_gameover));
					
					// Stores a new best before the label reads it, so a record score shows at
					// once.
					CheckHighscore();
					r_highscore_gameover.text = "" + PlayerPrefs.GetFloat("highscore");

					r_areacovered.text = "" + percent_covered + " %";
					
					// The distance bonus is added to the saved cheese total after the score is
					// computed, so the score counts it once; 123.7 m with a divider of 10 adds 12.
					PlayerProperties.cheesecount_total += (int) Mathf.Floor(PlayerProperties.distance / PlayerProperties.distance_cheese_divider);
					PlayerPrefs.SetInt("cheese_total", PlayerProperties.cheesecount_total);
					r_cheese_total.text = "" + PlayerProperties.cheesecount_total;
					
					// Every value, label and button starts at zero scale so GameoverItemsScaleup
					// can grow them in order.
					r_cheese_gameover.gameObject.transform.localScale = Vector3.zero;
					r_distance_gameover.gameObject.transform.localScale = Vector3.zero;
					r_bonuscheese_gameover.gameObject.transform.localScale = Vector3.zero;
					r_score_gameover.gameObject.transform.localScale = Vector3.zero;
					r_highscore_gameover.gameObject.transform.localScale = Vector3.zero;
					
					r_cheese_gameover_label.gameObject.transform.localScale = Vector3.zero;
					r_distance_gameover_label.gameObject.transform.localScale = Vector3.zero;
					r_bonuscheese_gameover_label.gameObject.transform.localScale = Vector3.zero;
					r_score_gameover_label.gameObject.transform.localScale = Vector3.zero;
					r_highscore_gameover_label.gameObject.transform.localScale = Vector3.zero;
					
					r_back_gameover.transform.localScale = Vector3.zero;
					r_restart_gameover.transform.localScale = Vector3.zero;
					
					// Order matters: the first ten entries are five value-and-label pairs that
					// grow together, and the last two buttons grow one at a time.
					GameObject[] temparray = new GameObject[] {
						r_cheese_gameover.gameObject,
						r_cheese_gameover_label.gameObject,
						r_distance_gameover.gameObject,
						r_distance_gameover_label.gameObject,
						r_bonuscheese_gameover.gameObject,
						r_bonuscheese_gameover_label.gameObject,
						r_score_gameover.gameObject,
						r_score_gameover_label.gameObject,
						r_highscore_gameover.gameObject,
						r_highscore_gameover_label.gameObject,
						r_back_gameover,
						r_restart_gameover
						};
					
					StartCoroutine(GameoverItemsScaleup(
						temparray,
						5,
						0.1850243f));

				
				}

				
				if (Input.GetMouseButtonUp(0))
				{
					r_ray = reportcam.camera.ScreenPointToRay(Input.mousePosition);
					
					if (Physics.Raycast(r_ray, out r_hitinfo))
					{
						// Restart hides the report, resets the statics and sets state 10, so the
						// next OnGUI call respawns the chassis.
						if (r_hitinfo.collider.gameObject == r_restart_gameover)
						{
							reportcam.transform.localScale = Vector3.zero;
							r_gameover_menu.transform.localScale = Vector3.zero;
							
							Reset();
							state = 10;
						}
						if (r_hitinfo.collider.gameObject == r_back_gameover)
						{
							Application.LoadLevel(0);
						}
						// Moving the container off the origin opens the kart shop.
						if (r_hitinfo.collider.gameObject == r_buy_gameover)
						{
							r_container.transform.localPosition = new Vector3(1, 0, 0);
						}
						
					}
				}
			}
			else if (state == 4 || state == 5 || state == 17 || state == 18 || state == 19)
			{
				// All five crash-type states share one crash report, which shows remaining lives
				// and freezes the chassis until OK is tapped.
				if (reportcam.transform.localScale.x != 1)
				{
					controls.SetActive(false);
					
					if (UnityEngine.Random.Range(1,9) == 8)
					{
						TaltetixFacade.Instance.ShowAd(AD_MODE.FULL, AD_POS.MIDDLE_CENTER);
					}
					else
					{
						TaltetixFacade.Instance.ShowAd(AD_MODE.BANNER, AD_POS.BOTTOM_CENTER);
						Debug.Log("show crashed");
						StartCoroutine( BannerStop() );
					}
					
					CarMoveS.pausecheck_bool = false;
					pause_alert.SetActive(false);
					
					reportcam.transform.localScale = new Vector3(1,1,1);
				
					r_crashed_menu.transform.localScale = new Vector3(1,1,1);
					
					r_life_crashed.text = "" + PlayerProperties.number_of_lives;
					r_areacovered.text = "" + percent_covered + " %";
					r_cheese_total.text = "" + PlayerProperties.cheesecount_total;
					
					state_start_int = 0;
					
					CarMoveS.chassis.rigidbody.isKinematic = true;
				}
				
				if (Input.GetMouseButtonUp(0))
				{
					r_ray = reportcam.camera.ScreenPointToRay(Input.mousePosition);
					
					if (Physics.Raycast(r_ray, out r_hitinfo))
					{
						if (r_hitinfo.collider.gameObject == r_ok_crashed)
						{
							Debug.Log("hide crashed");
							CrashMenuFunction();
						}
					}
				}
			}
			else if (state == 6)
			{
				// Checkpoint report with no ad; its OK button starts the five-second countdown
				// that ends in CheckpointMenu1Function.
				if (reportcam.transform.localScale.x != 1)
				{
					controls.SetActive(false);
					
					CarMoveS.pausecheck_bool = false;
					pause_alert.SetActive(false);
					
					gameover = 1;
					
					reportcam.transform.localScale = new Vector3(1,1,1);
				
					r_checkpoint_menu.transform.localScale = new Vector3(1,1,1);
					
					r_cheese_checkpoint.text = "" + PlayerProperties.cheesecount_total;
					r_distance_checkpoint.text = "" + Mathf.Floor(PlayerProperties.distance) + " m";
					r_areacovered.text = "" + percent_covered + " %";
					r_cheese_total.text = "" + PlayerProperties.cheesecount_total;
					
					CarMoveS.chassis.rigidbody.isKinematic = true;
				}
				
				if (Input.GetMouseButtonUp(0))
				{
					r_ray = reportcam.camera.ScreenPointToRay(Input.mousePosition);
					
					if (Physics.Raycast(r_ray, out r_hitinfo))
					{
						if (r_hitinfo.collider.gameObject == r_ok_checkpoint)
						
						{
							StartCoroutine(Count321Checkpoint());
						}
					}
				}
			}
			else if (state == 7)
			{
				// Same checkpoint report as state 6 with an ad; its OK button respawns at a
				// special point through CheckpointMenu2Function.
				if (reportcam.transform.localScale.x != 1)
				{
					controls.SetActive(false);
					
					if (UnityEngine.Random.Range(1,9) == 8)
					{
						TaltetixFacade.Instance.ShowAd(AD_MODE.FULL, AD_POS.MIDDLE_CENTER);
					}
					else
					{
						TaltetixFacade.Instance.ShowAd(AD_MODE.BANNER, AD_POS.BOTTOM_CENTER);
						StartCoroutine( BannerStop() );
					}
					
					CarMoveS.pausecheck_bool = false;
					pause_alert.SetActive(false);
					
					gameover = 1;
					
					reportcam.transform.localScale = new Vector3(1,1,1);
				
					r_checkpoint_menu.transform.localScale = new Vector3(1,1,1);
					
					r_cheese_checkpoint.text = "" + PlayerProperties.cheesecount_total;
					r_distance_checkpoint.text = "" + Mathf.Floor(PlayerProperties.distance) + " m";
					r_areacovered.text = "" + percent_covered + " %";
					r_cheese_total.text = "" + PlayerProperties.cheesecount_total;
					
					CarMoveS.chassis.rigidbody.isKinematic = true;
				}
				
				if (Input.GetMouseButtonUp(0))
				{
					r_ray = reportcam.camera.ScreenPointToRay(Input.mousePosition);
					
					if (Physics.Raycast(r_ray, out r_hitinfo))
					{
						
						if (r_hitinfo.collider.gameObject == r_ok_checkpoint)
						{
							// Keeps the difficulty text hidden unless an increase is pending.
							if (!difficulty_increase)
							{
								if (GameObject.Find("difficulty_increased_text"))
								{
									difficulty_increased_text = GameObject.Find("difficulty_increased_text");
									difficulty_increased_text.SetActive(false);
								}
							}
							
							CheckpointMenu2Function();
						}
					}
				}
			}
			else if (state == 8)
			{
				// Checkpoint failure screen: drawn on every GUI call until a tap respawns the
				// chassis.
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), checkpoint_failure);
				CarMoveS.chassis.rigidbody.isKinematic = true;
				if (Input.GetMouseButtonUp(0))
				{
					gameover = 1;
					GameObject mysp;
					
					// Respawn point comes from the first non-empty list in order: special points,
					// static special points, then plain spawn points, picked at random since
					// Random.Range(0, Count) never returns Count.
					if (Specialpointscript.special_names[level][sublevel].Count > 0)
					{
						mysp = Specialpointscript.special_names[level][sublevel][UnityEngine.Random.Range(0,
							Specialpointscript.special_names[level][sublevel].Count)];						
					}
					else if (Specialpointscript.special_names_static[level][sublevel].Count > 0)
					{
						mysp = Specialpointscript.special_names_static[level][sublevel][UnityEngine.Random.Range(0,
							Specialpointscript.special_names_static[level][sublevel].Count)];
					}
					else
					{
						mysp = Specialpointscript.spawn_names[level][sublevel][UnityEngine.Random.Range(0,
							Specialpointscript.spawn_names[level][sublevel].Count)];
					}
					
					CarMoveS.chassis.transform.position = mysp.transform.position;
					CarMoveS.chassis.transform.rotation = mysp.transform.rotation;
					
					CarMoveS.chassis.rigidbody.isKinematic = false;
					CarMoveS.gravity_state = 0;
					// state is set to 2 before state_init, which expects it already set and the
					// chassis placed.
					state = 2;
					
					state_init();
				}
			}
			else if (state == 9)
			{
				// Completion screen is drawn on every GUI call; no input is read in this state.
				gameover = 1;
				GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), game_completed);
			}
			else if (state == 10)
			{
				CarMoveS.chassis.rigidbody.isKinematic = false;
				CarMoveS.chassis.rigidbody.velocity = Vector3.zero;
				
				GameObject mysp;
				
				// Looks for the closest marked spawn point. mynum starts as the distance to spawn
				// point 0 and mysp starts as "spstart1"; with distances 10 (unmarked), 4 (marked)
				// and 7 (marked) the loop picks the second one.
				float mynum = Vector3.Distance(CarMoveS.chassis.transform.position, CarMoveS.spawnpoints[0].transform.position);
				
				mysp = CarMoveS.spawnpoints[0].gameObject;
				
				mysp = GameObject.Find("spstart1");
				
				for (int i = 0; i < CarMoveS.spawnpoints.Length; i++)
				{
					float getdist = Vector3.Distance(CarMoveS.chassis.transform.position, CarMoveS.spawnpoints[i].transform.position);
					
					if (mynum > getdist)
					{
						if (CarMoveS.spawnpoint_int[i] == 1)
						{
							mynum = getdist;
							mysp = CarMoveS.spawnpoints[i].gameObject;
						}
					}
				}
				
				// No marked point was strictly closer than spawn point 0, so the first marked
				// point in array order is used; if none is marked, the chassis goes to "spstart1".
				if (mysp.name == "spstart1")
				{
					for (int i = 0; i < CarMoveS.spawnpoints.Length; i++)
					{
						if (CarMoveS.spawnpoint_int[i] == 1)
						{
							mysp = CarMoveS.spawnpoints[i].gameObject;
							break;
						}
					}
				}
				
				// Marks are cleared after the choice, so each mark serves one respawn.
				for (int i = 0; i < CarMoveS.spawnpoints.Length; i++)
				{
					CarMoveS.spawnpoint_int[i] = 0;
				}
				
				CarMoveS.chassis.rigidbody.isKinematic = true;
				
				CarMoveS.chassis.transform.position = mysp.transform.position;
				CarMoveS.chassis.transform.rotation = mysp.transform.rotation;
				
				CarMoveS.chassis.rigidbody.isKinematic = false;
				CarMoveS.chassis.rigidbody.velocity = Vector3.zero;
				
				CarMoveS.gravity_state = 0;
				
				
				Camera.main.gameObject.AddComponent<SmoothFollow2cs>();
				Camera.main.gameObject.transform.parent = CarMoveS.chassis.transform.parent;
				
				// Putting the body to sleep stops leftover motion from the teleport.
				CarMoveS.chassis.rigidbody.Sleep();
				
				state = 2;
				
				state_init();
			}
		}
		
		// Outside driving, the lives label is refreshed on every GUI call.
		if (state != 2)
		{
			CarMoveS.life_hud.text = "" + PlayerProperties.number_of_lives;
		}
	}
	
	/// <summary>
	/// End of the checkpoint countdown: hides the report, attaches another follow script and
	/// respawns at a random plain spawn point.
	/// </summary>
	private void CheckpointMenu1Function()
	{
		reportcam.transform.localScale = Vector3.zero;
		r_checkpoint_menu.transform.localScale = Vector3.zero;
		
		cam.AddComponent<SmoothFollow2cs>();
		
		GameObject mysp = Specialpointscript.spawn_names[level][sublevel][UnityEngine.Random.Range(0,
								Specialpointscript.spawn_names[level][sublevel].Count)];
								
		CarMoveS.chassis.transform.position = mysp.transform.position;
		CarMoveS.chassis.transform.rotation = mysp.transform.rotation;
		
		CarMoveS.chassis.rigidbody.isKinematic = false;
		CarMoveS.gravity_state = 0;
		
		state = 2;
		
		state_init();
	}
	
	private IEnumerator CheckpointMenu1Coroutine()
	{
		
		yield return new WaitForSeconds(2);
	}
	
	/// <summary>
	/// The stored value is a float, matching the float score.
	/// </summary>
	private void CheckHighscore()
	{
		if (PlayerProperties.score > PlayerPrefs.GetFloat("highscore"))
		{
			PlayerPrefs.SetFloat("highscore", PlayerProperties.score);
		}
	}
	
	/// <summary>
	/// Like CheckpointMenu1Function, but the respawn is drawn from the special-point list for this
	/// level and sublevel.
	/// </summary>
	private void CheckpointMenu2Function()
	{
		reportcam.transform.localScale = Vector3.zero;
		r_checkpoint_menu.transform.localScale = Vector3.zero;
		
		cam.AddComponent<SmoothFollow2cs>();
		
		GameObject mysp = Specialpointscript.special_names[level][sublevel][UnityEngine.Random.Range(0,
								Specialpointscript.special_names[level][sublevel].Count)];
								
		CarMoveS.chassis.transform.position = mysp.transform.position;
		CarMoveS.chassis.transform.rotation = mysp.transform.rotation;

		CarMoveS.chassis.rigidbody.isKinematic = false;
		CarMoveS.gravity_state = 0;
		
		state = 2;
		
		state_init();
	}
	
	private IEnumerator CheckpointMenu2Coroutine()
	{
		
		yield return new WaitForSeconds(2);
	}
	
	private IEnumerator CrashMenuCoroutine()
	{
		yield return new WaitForSeconds(2);
	}
	
	/// <summary>
	/// Same nearest-marked choice as state 10, except that the starting distance is measured to
	/// "spstart1" instead of spawn point 0. The follow script and camera Rigidbody are added only
	/// if missing.
	/// </summary>
	private void CrashMenuFunction()
	{
		reportcam.transform.localScale = Vector3.zero;
		r_crashed_menu.transform.localScale = Vector3.zero;
		
		GameObject mysp = CarMoveS.spawnpoints[0].gameObject;
		mysp = GameObject.Find("spstart1");
		float mynum = Vector3.Distance(CarMoveS.chassis.transform.position, mysp.transform.position);
		
		
		for (int i = 0; i < CarMoveS.spawnpoints.Length; i++)
		{
			float getdist = Vector3.Distance(CarMoveS.chassis.transform.position, CarMoveS.spawnpoints[i].transform.position);
			
			
			if (mynum > getdist)
			{
				if (CarMoveS.spawnpoint_int[i] == 1)
				{
					mynum = getdist;
					mysp = CarMoveS.spawnpoints[i].gameObject;
				}
			}
		}

		if (mysp.name == "spstart1")
		{
			for (int i = 0; i < CarMoveS.spawnpoints.Length; i++)
			{
				if (CarMoveS.spawnpoint_int[i] == 1)
				{
					mysp = CarMoveS.spawnpoints[i].gameObject;
					break;
				}
			}
		}
		

		
		for (int i = 0; i < CarMoveS.spawnpoints.Length; i++)
		{
			CarMoveS.spawnpoint_int[i] = 0;
		}
		
		
		CarMoveS.chassis.transform.position = mysp.transform.position;
		CarMoveS.chassis.transform.rotation = mysp.transform.rotation;
		
		CarMoveS.chassis.rigidbody.isKinematic = false;
		CarMoveS.gravity_state = 0;
		
		if (!Camera.main.gameObject.GetComponent<SmoothFollow2cs>())
		{
			Camera.main.gameObject.AddComponent<SmoothFollow2cs>();
		}
		
		Camera.main.gameObject.transform.parent = CarMoveS.chassis.transform.parent;
		
		if (!Camera.main.gameObject.GetComponent<Rigidbody>())
		{
			Camera.main.gameObject.AddComponent<Rigidbody>();
		}
		
		state = 2;
		
		state_init();
	}
	
	/// <summary>
	/// Counts the label up in about 30 steps: factor = floor(score / 30), at least 1. For 95 the
	/// factor is 3, so it shows 3, 6, 9 and so on, one frame each, then exactly 95.
	/// </summary>
	private IEnumerator ScoreCoroutine(float score, TextMesh t)
	{
		int steps = 30;
		
		float factor = Mathf.Floor(score / steps);
		
		if (factor == 0)
		{
			factor = 1;
		}
		
		
		float i = 0;
		
		float remainder = score % factor;
		float quotient = score / factor;
		
		// quotient is 0 only for a score of 0, since factor is at least 1; the label then shows 0
		// without the loop.
		if (quotient == 0)
		{
			t.text = "" + remainder;
		}
		else
		{
			while (i < score)
			{
				i += factor;

				t.text = "" + i;
				
				yield return null;
			}
		}
		
		t.text = "" + score;
	}
	
	/// <summary>
	/// Each item grows past the target to 1.8 times it, then shrinks back. With scale 0.185 and a
	/// step of about 0.1, an item goes 0.1, 0.2, 0.3, 0.4, is set to 0.333, then goes 0.233, 0.133
	/// and is set to 0.185.
	/// </summary>
	private IEnumerator GameoverItemsScaleup(GameObject[] temparray, int pair, float scale)
	{
		int mylength = pair * 2;
		
		Vector3 toscale = new Vector3(scale,scale,scale);
		Vector3 expandscale = toscale * 1.8f;
		
		// The step is taken from the first frame's deltaTime only; at 30 fps that is about 0.1 per
		// frame.
		float factor = 0.1f * Time.deltaTime * 30;
		
		for (int i = 0; i < mylength; i += 2)
		{
			// Only the first item of a pair is tested; its partner follows by the same step,
			// because both start from zero.
			while (temparray[i].transform.localScale.x < expandscale.x)
			{
				temparray[i].transform.localScale = new Vector3(temparray[i].transform.localScale.x + factor,
					temparray[i].transform.localScale.y + factor,
					temparray[i].transform.localScale.z + factor);
					
				temparray[i+1].transform.localScale = new Vector3(temparray[i+1].transform.localScale.x + factor,
					temparray[i+1].transform.localScale.y + factor,
					temparray[i+1].transform.localScale.z + factor);
					
				yield return null;
			}
			
			temparray[i].transform.localScale = expandscale;
			temparray[i+1].transform.localScale = expandscale;
			
			while (temparray[i].transform.localScale.x > toscale.x)
			{
				temparray[i].transform.localScale = new Vector3(temparray[i].transform.localScale.x - factor,
					temparray[i].transform.localScale.y - factor,
					temparray[i].transform.localScale.z - factor);
					
				temparray[i+1].transform.localScale = new Vector3(temparray[i+1].transform.localScale.x - factor,
					temparray[i+1].transform.localScale.y - factor,
					temparray[i+1].transform.localScale.z - factor);
					
				yield return null;
			}
			
			temparray[i].transform.localScale = toscale;
			temparray[i+1].transform.localScale = toscale;
			
			yield return new WaitForSeconds(0.05f);
		}
		
		// Items past the pairs grow one at a time, with no pause between them.
		for (int i = mylength; i < temparray.Length; i ++)
		{
			while (temparray[i].transform.localScale.x < expandscale.x)
			{
				temparray[i].transform.localScale = new Vector3(temparray[i].transform.localScale.x + factor,
					temparray[i].transform.localScale.y + factor,
					temparray[i].transform.localScale.z + factor);
					
				yield return null;
			}
			
			temparray[i].transform.localScale = expandscale;
			
			while (temparray[i].transform.localScale.x > toscale.x)
			{
				temparray[i].transform.localScale = new Vector3(temparray[i].transform.localScale.x - factor,
					temparray[i].transform.localScale.y - factor,
					temparray[i].transform.localScale.z - factor);
					
				yield return null;
			}
			
			temparray[i].transform.localScale = toscale;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// state becomes 100 before the first yield, so the tap that started this cannot be handled
	/// again by later OnGUI calls; a five-second countdown follows.
	/// </summary>
	private IEnumerator Count321Checkpoint()
	{
		state = 100;
		yield return null;
		
		reportcam.transform.localScale = Vector3.zero;
		r_checkpoint_menu.transform.localScale = Vector3.zero;
		
		TextMesh text_321 = GameObject.Find("text_321").GetComponent<TextMesh>();
		// Together with the 20 steps after "GO!", each countdown enlarges the text by 1.03 to the
		// 21st power, about 1.86 times.
		text_321.gameObject.transform.localScale *= 1.03f;
		
		for (int i = 5; i >= 1; i --)
		{
			text_321.text = "" + i;
			yield return new WaitForSeconds(1);
		}
		
		text_321.text = "GO!";
		
		for (int i = 0; i < 20; i++)
		{
			text_321.gameObject.transform.localScale *= 1.03f;
			yield return null;
		}
		
		text_321.text = "";
			
		CheckpointMenu1Function();
	}
	
	/// <summary>
	/// Three-second start countdown; setting state to 1 at the end lets OnGUI start the car.
	/// </summary>
	private IEnumerator Count321Start()
	{
		state = 100;
		yield return null;
		
		reportcam.transform.localScale = Vector3.zero;
		r_checkpoint_menu.transform.localScale = Vector3.zero;
		
		TextMesh text_321 = GameObject.Find("text_321").GetComponent<TextMesh>();
		text_321.gameObject.transform.localScale *= 1.03f;
		
		for (int i = 3; i >= 1; i --)
		{
			text_321.text = "" + i;
			yield return new WaitForSeconds(1);
		}
		
		text_321.text = "GO!";
		for (int i = 0; i < 20; i++)
		{
			text_321.gameObject.transform.localScale *= 1.03f;
			yield return null;
		}
		text_321.text = "";

		state = 1;
	}
	
	void Menu()
	{
	}
	
	void Game()
	{
		
	}
}
