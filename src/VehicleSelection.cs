/*
 * Runs a vehicle-select menu as a numeric state machine. In state -1 (title view), a mouse release
 * whose raycast hits a collider named "play" starts a camera pitch coroutine. State 0 is the
 * select screen built in OnGUI, states 1 and 2 glide the camera between checkpoint objects, and
 * 100 is a hold value that no branch of Update or OnGUI acts on while a coroutine runs. Start
 * fills static per-vehicle price, upgrade and lock tables indexed 0..total, partly from
 * PlayerPrefs. The UI handlers change index or state or spend the persisted cheese total, and
 * OnGUI then rebuilds button and lock-screen visibility from those values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class VehicleSelection : MonoBehaviour {
	
	
	
	/// <summary>
	/// Selected vehicle, kept in 0..total by prevFunc and nextFunc, which wrap past either end.
	/// </summary>
	public static int index=0;
	/// <summary>
	/// Highest vehicle index: the 7-slot arrays and the checkpoints c0..c6 hold one entry for each
	/// index 0..total.
	/// </summary>
	public static int total = 6;
	 /// <summary>
	 /// Lerp progress per second for states 1 and 2: at 2.3 a camera move takes about 1/2.3,
	 /// roughly 0.43 s.
	 /// </summary>
	 float scroll_speed=2.3f;
	
	/// <summary>
	/// -1 title view, 0 select screen, 1 moving to prev_g, 2 moving to next_g, 100 waiting on a
	/// camera coroutine.
	/// </summary>
	int state =-1;
	/// <summary>
	/// Progress 0..1 of the current camera move; reset to 0 when a move ends so the next one starts
	/// from current_g.
	/// </summary>
	float lerp_float;
	
	Camera cam;
	public GUIStyle items_style; 
	public GUIStyle item_style2; 
	GameObject[] checkpoints= new GameObject[7];
	/// <summary>
	/// current_g is where a camera move starts; prev_g and next_g are where states 1 and 2 end.
	/// prevFunc and nextFunc set them before changing state.
	/// </summary>
	GameObject current_g;
	GameObject prev_g;
	GameObject next_g;
	public static float items_width;
	public static float items_height;
	Texture2D menu_tex;
	GameObject loadingcam;
	GameObject lockscreen;
	 Ray r ;
	 RaycastHit hitinfo ;
	/// <summary>
	/// Unlock price per vehicle in cheese: 0 for vehicle 0, then 600 rising to 15000 for vehicle 6.
	/// </summary>
	public static int[] cost = new int[7];
	
	GameObject canvas2;
	/// <summary>
	/// Upgrades bought per vehicle, persisted under cheese_lock, life_lock and dist_lock plus the
	/// index. A button is offered while the count is below the matching _max entry.
	/// </summary>
	public static int[] cheese_lock = new int[7];
	public static int[] life_lock = new int[7];
	public static int[] dist_lock = new int[7];
	/// <summary>
	/// Upgrade caps: all 0 for vehicle 0, so it never shows an upgrade button. Cheese is 1 for
	/// vehicles 1..6, life is 1 only for 3..6, and dist is 0 everywhere.
	/// </summary>
	public static int[] cheese_lock_max = new int[7];
	public static int[] life_lock_max = new int[7];
	public static int[] dist_lock_max = new int[7];
	
	/// <summary>
	/// Price of the next upgrade, indexed [vehicle, upgrades already bought]; with caps of at most
	/// 1, OnGUI and the buy handlers only read column 0.
	/// </summary>
	public static int[,] cheese_cost = new int[7,3];
	public static int[,] life_cost = new int[7,3];
	public static int[,] dist_cost = new int[7,3];
	
	/// <summary>
	/// Column 0 is 1 for cheese and life, column 1 rises from 1 at vehicle 0 to 4 at vehicle 6, and
	/// column 2 stays 0; this class fills these tables but does not read them.
	/// </summary>
	public static int[,] cheese_value = new int[7,3];
	public static int[,] life_value = new int[7,3];
	public static int[,] dist_value = new int[7,3];
	
	public static Texture2D[] tex_cheese = new Texture2D[7];
	public static Texture2D[] tex_life = new Texture2D[7];
	public static Texture2D[] tex_dist = new Texture2D[7];
	
	public  UnityEngine.UI.Text cost_text;
	public static TextMesh cheese_total_text;
	
	public static UnityEngine.UI.Button but_next;
	public static UnityEngine.UI.Button but_prev;
	public static UnityEngine.UI.Button but_play;
	public static UnityEngine.UI.Button but_back;
	public static UnityEngine.UI.Button but_buy;
	
	
	
	/// <summary>
	/// Upgrade buttons and labels are looked up only for slots 1..6, so slot 0 stays null, and the
	/// dist arrays are not filled here.
	/// </summary>
	public static UnityEngine.UI.Button[] but_cheese = new UnityEngine.UI.Button[7];
	public static UnityEngine.UI.Button[] but_life = new UnityEngine.UI.Button[7];
	public static UnityEngine.UI.Button[] but_dist = new UnityEngine.UI.Button[7];
	public static UnityEngine.UI.Text[] txt_cheese = new UnityEngine.UI.Text[7];
	public static UnityEngine.UI.Text[] txt_life = new UnityEngine.UI.Text[7];
	public static UnityEngine.UI.Text[] txt_dist = new UnityEngine.UI.Text[7];
	
	public static Texture back_tex;
	public static Texture play_tex;
	public static Texture prev_tex;
	public static Texture next_tex;
	public static Texture buy_tex;
	public static Texture use_tex;
	
	public static GameObject container_temp;
	
	/// <summary>
	/// Copied from index by playFunc; the wheel scripts use it to find the chassis named
	/// KartParentSmall plus this number.
	/// </summary>
	public static int vehicle_number=0;
	
	public static float width_f=1.4f;
	public static float height_f=2;
	/// <summary>
	/// Cleared by playFunc so OnGUI stops toggling UI while the next scene loads.
	/// </summary>
	bool guidraw=true;
	bool taltetix_init;
	
	/// <summary>
	/// Caches scene objects by name, fills the price and upgrade tables, and loads or creates
	/// PlayerPrefs keys. It leaves the title view showing, with all select-screen UI hidden.
	/// </summary>
	void Start () {
		if(!taltetix_init)
		{
			taltetix_init=true;
			TaltetixFacade.Instance.Init();
		}
		canvas2=GameObject.Find("canvas2");
		MainController.difficulty_int=0;
		MainController.difficulty_increase=false;
		// Integer division comes first: for Screen.width 1000, 1000/6 is 166 and times 1.5 gives
		// 249; the height also comes from the width, 1000/10*1.5 = 150.
		items_width  =Screen.width/6*1.5f;
		items_height = Screen.width/10 * 1.5f;
		
		container_temp=GameObject.Find("container_temp");
		cheese_total_text = GameObject.Find("cheese_total_text").GetComponent<TextMesh>();
		cost_text = GameObject.Find("cost_text").GetComponent<UnityEngine.UI.Text>();
		back_tex = (Texture)Resources.Load("back_tex");
		play_tex = (Texture)Resources.Load("play_tex");
		buy_tex = (Texture)Resources.Load("buy_tex");
		use_tex = (Texture)Resources.Load("select_tex");
		prev_tex = (Texture)Resources.Load("prev_tex");
		next_tex = (Texture)Resources.Load("next_tex");
		
		// Defaults for all seven slots; the lines after this loop override the caps and icons per
		// vehicle.
		for(int i=0;i<7;i++){
		cheese_lock[i]=0;
		life_lock[i]=0;
		dist_lock[i]=0;
		cheese_lock_max[i]=1;
		life_lock_max[i]=1;
		dist_lock_max[i]=0;
		tex_cheese[i]=(Texture2D)Resources.Load("cheese_3x");
		tex_life[i]=(Texture2D)Resources.Load("heart_3x");
		tex_dist[i]=(Texture2D)Resources.Load("dist_100x");
		}
		cheese_lock_max[0]=0;
		life_lock_max[0]=0;
		dist_lock_max[0]=0;
		
		life_lock_max[1]=0;
		life_lock_max[2]=0;
		life_lock_max[3]=1;
		life_lock_max[4]=1;
		life_lock_max[5]=1;
		life_lock_max[6]=1;
		
		
		
		
		tex_cheese[1]=(Texture2D)Resources.Load("cheese_2x");
		tex_life[1]=(Texture2D)Resources.Load("heart_2x");
		
		
		tex_cheese[2]=(Texture2D)Resources.Load("cheese_2x");
		tex_life[2]=(Texture2D)Resources.Load("heart_2x");
		
		tex_cheese[3]=(Texture2D)Resources.Load("cheese_2x");
		tex_life[3]=(Texture2D)Resources.Load("heart_2x");
		
		tex_cheese[4]=(Texture2D)Resources.Load("cheese_3x");
		tex_life[4]=(Texture2D)Resources.Load("heart_2x");
		
		
		tex_cheese[5]=(Texture2D)Resources.Load("cheese_3x");
		tex_life[5]=(Texture2D)Resources.Load("heart_3x");
		
		tex_cheese[6]=(Texture2D)Resources.Load("cheese_3x");
		tex_life[6]=(Texture2D)Resources.Load("heart_4x");
		
		
		but_cheese[1]=GameObject.Find("but_cheese1").GetComponent<Button>();
		but_life[1]=GameObject.Find("but_life1").GetComponent<Button>();
		
		but_cheese[2]=GameObject.Find("but_cheese2").GetComponent<Button>();
		but_life[2]=GameObject.Find("but_life2").GetComponent<Button>();
		
		but_cheese[3]=GameObject.Find("but_cheese3").GetComponent<Button>();
		but_life[3]=GameObject.Find("but_life3").GetComponent<Button>();
		
		but_cheese[4]=GameObject.Find("but_cheese4").GetComponent<Button>();
		but_life[4]=GameObject.Find("but_life4").GetComponent<Button>();
		
		but_cheese[5]=GameObject.Find("but_cheese5").GetComponent<Button>();
		but_life[5]=GameObject.Find("but_life5").GetComponent<Button>();
		
		but_cheese[6]=GameObject.Find("but_cheese6").GetComponent<Button>();
		but_life[6]=GameObject.Find("but_life6").GetComponent<Button>();
		
		but_next = GameObject.Find("but_next").GetComponent<UnityEngine.UI.Button>();
		but_prev = GameObject.Find("but_prev").GetComponent<UnityEngine.UI.Button>();
		but_play = GameObject.Find("but_play").GetComponent<UnityEngine.UI.Button>();
		but_back = GameObject.Find("but_back").GetComponent<UnityEngine.UI.Button>();
		but_buy = GameObject.Find("but_buy").GetComponent<UnityEngine.UI.Button>();
		
		
		
		txt_cheese[1]=but_cheese[1].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		txt_life[1]=but_life[1].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		txt_cheese[2]=but_cheese[2].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		txt_life[2]=but_life[2].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		txt_cheese[3]=but_cheese[3].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		txt_life[3]=but_life[3].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		txt_cheese[4]=but_cheese[4].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		txt_life[4]=but_life[4].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		txt_cheese[5]=but_cheese[5].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		txt_life[5]=but_life[5].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		txt_cheese[6]=but_cheese[6].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		txt_life[6]=but_life[6].transform.FindChild("Text").gameObject.GetComponent<UnityEngine.UI.Text>();
		
		
		// Upgrade buttons start hidden; OnGUI shows the one for the current vehicle when its cap
		// allows.
		for(int i=1;i<7;i++){
		but_cheese[i].gameObject.SetActive(false);
		but_life[i].gameObject.SetActive(false);
		}
		
		// A missing key is written as 0 and read back, so after the first run every slot 0..6 has
		// a stored count.
		for(int i=0;i<7;i++){
		if(PlayerPrefs.HasKey("cheese_lock"+i)){
			cheese_lock[i]=PlayerPrefs.GetInt("cheese_lock"+i);}
			else{
			
			PlayerPrefs.SetInt("cheese_lock"+i, 0);
			cheese_lock[i]=PlayerPrefs.GetInt("cheese_lock"+i);
			}
		}
		
		for(int i=0;i<7;i++){
		if(PlayerPrefs.HasKey("life_lock"+i)){
			life_lock[i]=PlayerPrefs.GetInt("life_lock"+i);}
			else{
			
			PlayerPrefs.SetInt("life_lock"+i, 0);
			life_lock[i]=PlayerPrefs.GetInt("life_lock"+i);
			}
		}
		
		for(int i=0;i<7;i++){
		if(PlayerPrefs.HasKey("dist_lock"+i)){
			dist_lock[i]=PlayerPrefs.GetInt("dist_lock"+i);}
			else{
			
			PlayerPrefs.SetInt("dist_lock"+i, 0);
			dist_lock[i]=PlayerPrefs.GetInt("dist_lock"+i);
			}
		}
		
		
		// Prices 100/200/300 for every vehicle, then column 0 is overridden per vehicle. For
		// example, vehicle 6 cheese costs 400 and life 300, while life for vehicles 0..2 costs 0.
		for(int i=0;i<7;i++){
		cheese_cost[i,0]=100;
		cheese_cost[i,1]=200;
		cheese_cost[i,2]=300;
		
		life_cost[i,0]=100;
		life_cost[i,1]=200;
		life_cost[i,2]=300;
		
		dist_cost[i,0]=100;
		dist_cost[i,1]=200;
		dist_cost[i,2]=300;
		
		cheese_value[i,0]=1;
		cheese_value[i,1]=3;
		
		life_value[i,0]=1;
		life_value[i,1]=3;
		
		dist_value[i,0]=25;
		dist_value[i,1]=18;	
		}
		
		cheese_cost[0,0]=0;
		
		cheese_cost[1,0]=200;
		cheese_cost[2,0]=200;
		cheese_cost[3,0]=200;
		cheese_cost[4,0]=300;
		cheese_cost[5,0]=300;
		cheese_cost[6,0]=400;
		
		life_cost[0,0]=0;
		
		life_cost[1,0]=0;
		life_cost[2,0]=0;
		life_cost[3,0]=100;
		life_cost[4,0]=200;
		life_cost[5,0]=200;
		life_cost[6,0]=300;
		
		cheese_value[0,1]=1;
		cheese_value[1,1]=2;
		cheese_value[2,1]=2;
		cheese_value[3,1]=2;
		cheese_value[4,1]=3;
		cheese_value[5,1]=3;
		cheese_value[6,1]=4;
		
		life_value[0,1]=1;
		life_value[1,1]=1;
		life_value[2,1]=1;
		life_value[3,1]=2;
		life_value[4,1]=2;
		life_value[5,1]=3;
		life_value[6,1]=4;
		
		guidraw=true;
		
		// cheese_total is the saved balance; PlayerProperties.cheesecount_total is the working
		// copy that each purchase reduces and writes back.
		if(!PlayerPrefs.HasKey("cheese_total")){
		PlayerPrefs.SetInt("cheese_total", 0);}
		
		PlayerProperties.cheesecount_total=PlayerPrefs.GetInt("cheese_total");
		
		
		cheese_total_text.text =""+PlayerProperties.cheesecount_total;
		
		lockscreen = GameObject.Find("lockscreen");
		lockscreen.SetActive(false);
		 container_temp.SetActive(false);
		cheese_total_text.gameObject.SetActive(false);
		
		cost_text.text="";
		
		// Vehicle 0 starts unlocked (0) and vehicles 1..total start locked (1); keys that already
		// exist keep their saved value.
		if(!PlayerPrefs.HasKey("lock_vehicle"+0)){
			PlayerPrefs.SetInt("lock_vehicle"+0,0);
			}
		for(int i=1;i<=total;i++){
			if(!PlayerPrefs.HasKey("lock_vehicle"+i)){
			PlayerPrefs.SetInt("lock_vehicle"+i,1);
			}
		}
		loadingcam=GameObject.Find("loadingcam");
		
		
		menu_tex = (Texture2D)Resources.Load("menu");
		
		// The loop runs to total inclusive, filling all 7 checkpoints. The i*100 prices are then
		// overwritten for 1..6, which leaves cost[0] at 0.
		for(int i=0;i<=total;i++){
			checkpoints[i] = GameObject.Find("c"+i);
			
			cost[i]=i*100;}
			
		cost[1]=600;
		cost[2]=1200;
		cost[3]=2000;
		cost[4]=4000;
		cost[5]=8000;
		cost[6]=15000;
		
		
		cam = Camera.main;
		
		prev_g = checkpoints[0];
		next_g = checkpoints[1];
		current_g = checkpoints[0];
		
		// With level and sublevel at 0, playFunc builds the scene name scener0s0.
		MainController.difficulty=1;
		MainController.level=0;
		MainController.sublevel=0;
		MainController.state=0;
		canvas2.SetActive(false);
	}
	
	
	// Update is called once per frame
	void Update () {
	
	if(Input.GetKeyDown(KeyCode.Escape)){
		TaltetixFacade.Instance.OnQuit();
	}

	
	cheese_total_text.text =""+PlayerProperties.cheesecount_total;
	
	// State 1 blends position and rotation from current_g toward prev_g. When progress reaches 1
	// it resets, and state 0 lets OnGUI redraw the select screen.
	if(state==1){
	if(lerp_float<1){
	cam.transform.position=Vector3.Lerp(current_g.transform.position, prev_g.transform.position, lerp_float);
	cam.transform.rotation=Quaternion.Slerp(current_g.transform.rotation, prev_g.transform.rotation, lerp_float);
	lerp_float+=Time.deltaTime*scroll_speed;
	}
	if(lerp_float>=1){lerp_float=0;state=0;}
	}
	
	else if(state==2){
	// Hidden on every frame of a forward move; OnGUI has no branch for state 2, so nothing reopens
	// canvas2 until state 0.
	canvas2.SetActive(false);
	
	if(lerp_float<1){
	cam.transform.position=Vector3.Lerp(current_g.transform.position, next_g.transform.position, lerp_float);
	cam.transform.rotation=Quaternion.Slerp(current_g.transform.rotation, next_g.transform.rotation, lerp_float);
	lerp_float+=Time.deltaTime*scroll_speed;
	}
	if(lerp_float>=1){lerp_float=0;state=0;}
	
	}
	
	
	
	}
	
	/// <summary>
	/// Pitches the camera up 3 degrees per frame until eulerAngles.x reaches 357, then snaps to a
	/// fixed rotation and opens the select screen. State stays 100 until then, so clicks are
	/// ignored.
	/// </summary>
	IEnumerator menucamrotation() {
		// Each entry from the title view starts on vehicle 0.
		index=0;
		while(Camera.main.transform.eulerAngles.x<357){
		Camera.main.transform.eulerAngles= new Vector3(Camera.main.transform.eulerAngles.x+3, Camera.main.transform.eulerAngles.y, 0);
		yield return null;
		}
		Camera.main.transform.eulerAngles=new Vector3(0, 165.1805f, 0);
		
		state=0;
		container_temp.SetActive(true);
	    cheese_total_text.gameObject.SetActive(true);
	}
	
	
	
	
	
	
	/// <summary>
	/// Sets x to 359 and steps it down 3 per frame; 359-3*23 = 290 is the first value at or below
	/// 291, so it stops at 290. Setting state -1 then brings back the title view.
	/// </summary>
	IEnumerator menucamrotation2() {
		Camera.main.transform.eulerAngles=new Vector3(359, Camera.main.transform.eulerAngles.y, 0);
		while(Camera.main.transform.eulerAngles.x>291){
		Camera.main.transform.eulerAngles= new Vector3(Camera.main.transform.eulerAngles.x-3, Camera.main.transform.eulerAngles.y, 0);
		yield return null;
		}
		state=-1;
	}
	
	
	
	
	
	
	/// <summary>
	/// In state 0 this rebuilds the upgrade and lock UI from index and the counters. States 1, 2
	/// and 100 have no branch, so the UI keeps whatever the handlers last set.
	/// </summary>
	void OnGUI () {
		
		GUI.backgroundColor = Color.clear;
		
	if(guidraw){
	
	if(state==-1){
	canvas2.SetActive(false);
	lockscreen.SetActive(false);
	cost_text.text="";
		// Only a mouse release counts. Switching to state 100 stops this branch from starting the
		// coroutine a second time.
		if(Input.GetMouseButtonUp (0)) {
	
	
	  r = Camera.main.ScreenPointToRay (Input.mousePosition);
	  if (Physics.Raycast(r, out hitinfo)) {
	  if(hitinfo.collider.name=="play"){
	
	  state=100;
	  StartCoroutine(menucamrotation());
	  }
	  else if(hitinfo.collider.name=="leaderboard"){
		}
	  }
	}
	}
	
	else if(state==0){
	
	
	 canvas2.SetActive(true);
	 
	 // This reads the lock screen as the previous pass left it; the block at the end of this
	 // branch updates it.
	 if(!lockscreen.activeInHierarchy){
	 // Vehicle 0 has cap 0, so 0<0 fails and the else hides slots 1..6 without touching the null
	 // slot 0. The label is set only when the button was hidden, e.g. vehicle 4 with nothing
	 // bought shows 300.
	 if(cheese_lock[index]<cheese_lock_max[index]){
	 
	 for(int i=1;i<7;i++){if(i!=index){but_cheese[i].gameObject.SetActive(false);}}
	 if(!but_cheese[index].gameObject.activeInHierarchy){
	 but_cheese[index].gameObject.SetActive(true);
	 	 txt_cheese[index].text=""+cheese_cost[index,cheese_lock[index]];}
	 }
	 else{
	 for(int i=1;i<7;i++){but_cheese[i].gameObject.SetActive(false);}
	 }
	 
	 // Vehicles 1 and 2 have a life cap of 0, so their life button stays hidden; vehicle 3 shows
	 // 100.
	 if(life_lock[index]<life_lock_max[index]){
	 for(int i=1;i<7;i++){if(i!=index){but_life[i].gameObject.SetActive(false);}}
	 if(!but_life[index].gameObject.activeInHierarchy){
	 but_life[index].gameObject.SetActive(true);
	 	 txt_life[index].text=""+life_cost[index,life_lock[index]];}
	 }
	 else{
	 for(int i=1;i<7;i++){but_life[i].gameObject.SetActive(false);}
	 }
	 }
	 else{
	 	 
	 
	 // Same visibility rules while locked, so the price text is written here too: after a buy the
	 // button is already visible.
	 if(cheese_lock[index]<cheese_lock_max[index]){
	 for(int i=1;i<7;i++){if(i!=index){but_cheese[i].gameObject.SetActive(false);}}
	 if(!but_cheese[index].gameObject.activeInHierarchy){
	 but_cheese[index].gameObject.SetActive(true);
	 	 txt_cheese[index].text=""+cheese_cost[index,cheese_lock[index]];
	 }
	 }
	 else{
	 for(int i=1;i<7;i++){but_cheese[i].gameObject.SetActive(false);}
	 }
	 
	 if(life_lock[index]<life_lock_max[index]){
	 for(int i=1;i<7;i++){if(i!=index){but_life[i].gameObject.SetActive(false);}}
	 if(!but_life[index].gameObject.activeInHierarchy){
	 but_life[index].gameObject.SetActive(true);
	 	 txt_life[index].text=""+life_cost[index,life_lock[index]];
	 }
	 }
	 else{
	 for(int i=1;i<7;i++){but_life[i].gameObject.SetActive(false);}
	 }
	 
	 }
	 
	 
	 
				// 1 means locked: show the price and hide Play. Buy is offered only when vehicle
				// index-1 is unlocked, so vehicles unlock in order; for index 0, GetInt returns
				// its default 0 because lock_vehicle-1 is never written.
				if(PlayerPrefs.GetInt("lock_vehicle"+index)==1)
				{
				lockscreen.SetActive(true);
				cost_text.text=""+cost[index];
				but_play.gameObject.SetActive(false);
				if(PlayerPrefs.GetInt("lock_vehicle"+(index-1))==0)
				but_buy.gameObject.SetActive(true);
				else
				{
				but_buy.gameObject.SetActive(false);
				}
				}
				else{
				lockscreen.SetActive(false);
				cost_text.text="";
				but_play.gameObject.SetActive(true);
				but_buy.gameObject.SetActive(false);}
				
	
		}
	
	}
	
	}
	
	/// <summary>
	/// Unlocks the current vehicle only if the balance covers cost[index]. For example, 700 cheese
	/// buying vehicle 1 (600) leaves 100, which is saved; OnGUI then swaps Buy for Play on its next
	/// pass.
	/// </summary>
	public void buyFunc(){
			if(PlayerProperties.cheesecount_total>=cost[index])
			{	
			PlayerPrefs.SetInt("lock_vehicle"+index, 0);
			
			PlayerProperties.cheesecount_total-=cost[index];
			PlayerPrefs.SetInt("cheese_total", PlayerProperties.cheesecount_total);
			cheese_total_text.text =""+PlayerProperties.cheesecount_total;
			
			}
	}
	
	/// <summary>
	/// Records the chosen vehicle, scales loadingcam to 1, resets PlayerProperties and loads the
	/// scene named from MainController level and sublevel.
	/// </summary>
	public void playFunc(){
	guidraw=false;
	canvas2.SetActive(false);
		vehicle_number=index;
		
		loadingcam.transform.localScale = new Vector3(1,1,1);
		PlayerProperties.init();
		
		
		Application.LoadLevel("scener"+MainController.level+"s"+MainController.sublevel);
	}
	
	/// <summary>
	/// State 100 keeps OnGUI from reopening canvas2 while menucamrotation2 pitches the camera down;
	/// that coroutine sets state -1 when it finishes.
	/// </summary>
	public void backFunc(){
		state=100;
		canvas2.SetActive(false);
		lockscreen.SetActive(false);
		container_temp.SetActive(false);
		cost_text.text ="";
		StartCoroutine(menucamrotation2());
		
	}
	
	/// <summary>
	/// Steps back one vehicle, wrapping 0 to total, with current_g as the checkpoint being left;
	/// state 1 makes Update run the camera move.
	/// </summary>
	public void prevFunc(){
	if(index!=0){
	prev_g=checkpoints[index-1];
	current_g=checkpoints[index];
	index--;}
	else{
	prev_g=checkpoints[total];
	current_g=checkpoints[0];
	index=total;
	}
	state=1;
	canvas2.SetActive(false);
	lockscreen.SetActive(false);
	cost_text.text="";
	
	}
	
	/// <summary>
	/// Mirror of prevFunc: from total it wraps to 0, so the camera moves from c6 to c0.
	/// </summary>
	public void nextFunc(){
	if(index!=total){
	next_g=checkpoints[index+1];
	current_g=checkpoints[index];
	index++;
	}
	else{
	next_g=checkpoints[0];
	current_g=checkpoints[total];
	index=0;
	}
	state=2;
	lockscreen.SetActive(false);
	cost_text.text="";
	
	}
	
	
	
	/// <summary>
	/// Buys the next cheese upgrade only for an owned vehicle, since an active lock screen blocks
	/// it. After the increment the count reaches the cap of 1, and OnGUI hides the button.
	/// </summary>
	public void cheeseFunc(){
	if(!lockscreen.activeInHierarchy){
	if(PlayerProperties.cheesecount_total>=cheese_cost[index,cheese_lock[index]])
	{
	PlayerProperties.cheesecount_total-=cheese_cost[index,cheese_lock[index]];
	PlayerPrefs.SetInt("cheese_total", PlayerProperties.cheesecount_total);
	cheese_total_text.text =""+PlayerProperties.cheesecount_total;
	cheese_lock[index]++;
	PlayerPrefs.SetInt("cheese_lock"+index, cheese_lock[index]);}
	
	}
	}
	
	/// <summary>
	/// Same as cheeseFunc but for the life upgrade, persisted under life_lock plus the index.
	/// </summary>
	public void lifeFunc(){
	if(!lockscreen.activeInHierarchy){
	if(PlayerProperties.cheesecount_total>=life_cost[index,life_lock[index]])
	{
	PlayerProperties.cheesecount_total-=life_cost[index,life_lock[index]];
	PlayerPrefs.SetInt("cheese_total", PlayerProperties.cheesecount_total);
	cheese_total_text.text =""+PlayerProperties.cheesecount_total;
	life_lock[index]++;
	PlayerPrefs.SetInt("life_lock"+index, life_lock[index]);}
	
	}
	
	}
	
	
}
