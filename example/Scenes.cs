/*
 * Builds every scene in code instead of loading it. Install lists only the menu, sets Build as the
 * engine's scene builder, and lets Resources make kart prefabs on request through Kart. Build
 * makes the menu for its own name and the same level layout for any other name. Every object goes
 * through Obj, which resets the local transform so that given positions are relative to the
 * parent. Box adds a collider and Shown adds a renderer. Level positions use Track, which lays
 * distance along the track on -x, with spstart1 at the origin.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part of the game: the scenes by name, each object named, tagged and fitted as the
/// scripts look it up. Scene 0 is the menu; "scener{level}s{sublevel}" are the levels, whose
/// track runs along -x from spstart1 at the origin.
/// </summary>
public static class Scenes
{
	public const string Menu = "menu";

	/// <summary>Hands the builders and the kart prefabs to the engine.</summary>
	public static void Install()
	{
		// Cleared first, so calling Install again does not list the menu twice.
		EngineHost.Scenes.Clear();
		EngineHost.Scenes.Add(Menu);
		EngineHost.SceneBuilder = Build;
		// "KartParentSmall" is 15 characters long, so Substring(15) leaves the number:
		// "KartParentSmall3" becomes Kart(3). A non-numeric suffix throws FormatException, and any
		// other path gives null.
		Resources.Prefabs = path => path.StartsWith("KartParentSmall") ? Kart(int.Parse(path.Substring(15))) : null;
	}

	/// <summary>
	/// Every non-menu name builds the same layout, so all levels and sublevels share one track.
	/// </summary>
	public static void Build(string scene)
	{
		if (scene == Menu)
			BuildMenu();
		else
			BuildLevel();
	}

	/// <summary>
	/// The parent is set before the local values, so at is a position relative to the parent, or a
	/// world position when there is no parent.
	/// </summary>
	static GameObject Obj(string name, Vector3 at, Transform parent = null, string tag = null)
	{
		GameObject g = new GameObject(name);
		if (tag != null)
			g.tag = tag;
		if (parent != null)
			g.transform.parent = parent;
		g.transform.localPosition = at;
		g.transform.localRotation = Quaternion.identity;
		g.transform.localScale = Vector3.one;
		return g;
	}

	static GameObject Box(string name, Vector3 at, float size, Transform parent = null, string tag = null, bool trigger = false)
	{
		GameObject g = Obj(name, at, parent, tag);
		// Scales uniformly, after Obj has reset the scale to one. Box's at is still local.
		g.transform.localScale = Vector3.one * size;
		g.AddComponent<Collider>().isTrigger = trigger;
		return g;
	}

	static TextMesh Text(string name, Vector3 at, Transform parent)
	{
		return Obj(name, at, parent).AddComponent<TextMesh>();
	}

	static GameObject Shown(GameObject g, params string[] materials)
	{
		// Each material name gets its own Material. With no names given, a single Diffuse material
		// is used.
		g.AddComponent<MeshRenderer>().materials = (materials.Length == 0 ? new[] { "Diffuse" } : materials).Select(m => new Material(Shader.Find(m))).ToArray();
		return g;
	}

	/// <summary>
	/// Maps distance along the track, side and height to world coordinates: Track(100, 10) is
	/// (-100, 0, 10).
	/// </summary>
	static Vector3 Track(float along, float side = 0f, float up = 0f) { return new Vector3(-along, up, side); }

	/// <summary>
	/// A yaw of 270 turns local forward (+z) to -x, the direction the track runs.
	/// </summary>
	static readonly Vector3 TrackYaw = new Vector3(0, 270, 0);

	static void BuildMenu()
	{
		// The MainCamera tag is what makes Camera.main find this camera, which Tap uses by
		// default.
		GameObject cam = Obj("Main Camera", new Vector3(0, 2, 0), null, "MainCamera");
		cam.AddComponent<Camera>();
		cam.transform.eulerAngles = new Vector3(290, 165.1805f, 0);
		// Places the 3-unit play box 10 units straight ahead of the camera, so tapping "play" hits
		// its middle.
		Box("play", Vector3.zero, 3f).transform.position = cam.transform.position + cam.transform.forward * 10f;
		// TransformDirection turns the (4, 0, 10) offset into the camera's frame: 4 to its right
		// and 10 ahead.
		Box("leaderboard", Vector3.zero, 1f).transform.position = cam.transform.position + cam.transform.TransformDirection(new Vector3(4, 0, 10));
		// Makes c0 to c{total}, one more object than there are numbered buttons, 10 apart on x.
		for (int i = 0; i <= VehicleSelection.total; i++)
			Obj("c" + i, new Vector3(i * 10, 2, 0)).transform.eulerAngles = new Vector3(0, 165.1805f, 0);

		VehicleSelection menu = Obj("menu", Vector3.zero).AddComponent<VehicleSelection>();
		Transform canvas = Obj("canvas2", Vector3.zero).transform;
		// Cheese and life buttons are numbered from 1 up to VehicleSelection.total.
		for (int i = 1; i <= VehicleSelection.total; i++)
		{
			Button(canvas, "but_cheese" + i, menu.cheeseFunc);
			Button(canvas, "but_life" + i, menu.lifeFunc);
		}
		Transform container = Obj("container_temp", Vector3.zero).transform;
		Button(container, "but_next", menu.nextFunc);
		Button(container, "but_prev", menu.prevFunc);
		Button(container, "but_play", menu.playFunc);
		Button(container, "but_back", menu.backFunc);
		Button(container, "but_buy", menu.buyFunc);
		Text("cheese_total_text", Vector3.zero, null);
		Obj("cost_text", Vector3.zero).AddComponent<UnityEngine.UI.Text>();
		Obj("lockscreen", Vector3.zero);
		// A zero scale marks loadingcam as closed.
		Obj("loadingcam", Vector3.zero).transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Wires the handler into onClick, so Player.Click triggers it, and gives the button a child
	/// named "Text" that holds a UI Text.
	/// </summary>
	static void Button(Transform parent, string name, System.Action handler)
	{
		GameObject b = Obj(name, Vector3.zero, parent);
		b.AddComponent<Button>().onClick.AddListener(handler);
		Obj("Text", Vector3.zero, b.transform).AddComponent<UnityEngine.UI.Text>();
	}

	static void BuildLevel()
	{
		// Track(-7, 0, 3) is (7, 3, 0): 7 behind the start and 3 up, looking along the track.
		GameObject cam = Obj("Main Camera", Track(-7, 0, 3), null, "MainCamera");
		cam.transform.eulerAngles = TrackYaw;
		cam.AddComponent<Camera>();
		cam.AddComponent<Rigidbody>();
		cam.AddComponent<MotionBlur>().enabled = false;
		cam.AddComponent<DirectionTest3>();
		cam.AddComponent<DirectionTest2>();
		cam.AddComponent<camerashake>();
		cam.AddComponent<CameraAngleChange>();

		// The karts come before the HUD and report objects, so that in the frame the shop swaps
		// the kart, the old kart's MainController has drawn already and the new one takes the
		// restart after its own Start.
		Track();
		// Builds one kart per index from 0 to total, all at the same start pose.
		for (int i = 0; i <= VehicleSelection.total; i++)
		{
			GameObject kart = Kart(i);
			kart.transform.position = GameObject.Find("spstart1").transform.position;
			kart.transform.rotation = GameObject.Find("spstart1").transform.rotation;
		}
		Hud();
		Report();
		Obj("loadingcam", Vector3.zero).transform.localScale = Vector3.zero;
		Sounds();
		Obj("effects", Vector3.zero).AddComponent<LoadedEffects>();
	}

	static void Hud()
	{
		// Put 1000 up, away from the track.
		GameObject hud = Obj("HudCam", new Vector3(0, 1000, 0));
		hud.AddComponent<Camera>();
		Transform h = hud.transform;
		// Screen reports this Plane's x scale.
		Obj("Plane", new Vector3(5, 3, 10), h);
		foreach (string t in new[] { "distance_hud", "life_hud", "cheese_hud", "cheeserequired_hud", "routes_hud" })
			Text(t, new Vector3(0, 4, 10), h);
		Text("text_321", new Vector3(0, 0, 10), h);
		Obj("left_hud", new Vector3(-5, -3, 10), h);
		Obj("right_hud", new Vector3(5, -3, 10), h);
		Obj("controls", new Vector3(0, -3, 10), h);
		Obj("wrongway", new Vector3(0, 2, 10), h);
		// The pause alert's two buttons are boxes, so they can be tapped through a camera.
		Transform alert = Obj("pause_alert", new Vector3(0, 0, 10), h).transform;
		Box("ok_pause_alert", new Vector3(-2, 0, 0), 1f, alert);
		Box("home_pause_alert", new Vector3(2, 0, 0), 1f, alert);
		GameObject difficulty = Obj("difficulty_increased_text", new Vector3(0, 0, 12), h);
		Box("ok", new Vector3(4, -2, 0), 1f, difficulty.transform);
		difficulty.AddComponent<DifficultyIncreased>();
		// Gives difficulty1 to difficulty3 at x -5, -4 and -3.
		for (int i = 1; i <= 3; i++)
			Obj("difficulty" + i, new Vector3(-6 + i, 4, 10), h);
	}

	static void Report()
	{
		GameObject report = Obj("reportcam", new Vector3(0, -1000, 0));
		report.AddComponent<Camera>();
		Transform r = report.transform;
		// With reportcam at scale zero, every menu below it reads as closed through lossyScale
		// until reportcam is grown.
		r.localScale = Vector3.zero;
		Shown(Obj("r_pic", new Vector3(0, 3, 10), r));
		Text("r_areacovered", new Vector3(-4, 3, 10), r);
		Text("r_cheese_total", new Vector3(4, 3, 10), r);
		foreach (string n in new[] { "r_play", "r_menu1", "r_menu2", "r_back" })
			Obj(n, new Vector3(0, 0, 10), r);

		Transform gameover = Obj("r_gameover_menu", new Vector3(0, 0, 10), r).transform;
		gameover.localScale = Vector3.zero;
		string[] rows = { "r_cheese_gameover", "r_distance_gameover", "r_bonuscheese_gameover", "r_score_gameover", "r_highscore_gameover" };
		for (int i = 0; i < rows.Length; i++)
		{
			Text(rows[i], new Vector3(1, 2 - i, 0), gameover);
			// The first row's label has no TextMesh. The labels of the other rows do.
			if (i == 0)
				Obj(rows[i] + "_label", new Vector3(-1, 2 - i, 0), gameover);
			else
				Text(rows[i] + "_label", new Vector3(-1, 2 - i, 0), gameover);
		}
		Box("r_back_gameover", new Vector3(-2, -3.5f, 0), 1f, gameover);
		Box("r_restart_gameover", new Vector3(0, -3.5f, 0), 1f, gameover);
		Box("r_buy_gameover", new Vector3(2, -3.5f, 0), 0.185f, gameover);

		Transform crashed = Obj("r_crashed_menu", new Vector3(0, 0, 10), r).transform;
		crashed.localScale = Vector3.zero;
		Text("r_life_crashed", new Vector3(0, 1, 0), crashed);
		Box("r_ok_crashed", new Vector3(0, -2, 0), 1f, crashed);

		Transform checkpoint = Obj("r_checkpoint_menu", new Vector3(0, 0, 10), r).transform;
		checkpoint.localScale = Vector3.zero;
		Text("r_cheese_checkpoint", new Vector3(0, 1, 0), checkpoint);
		Text("r_distance_checkpoint", new Vector3(0, 0, 0), checkpoint);
		Box("r_ok_checkpoint", new Vector3(0, -2, 0), 1f, checkpoint);

		// The kart shop, open while r_container is off the origin.
		GameObject shop = Obj("r_container", Vector3.zero, r);
		Text("r_cost_text", new Vector3(0, 1, 20), shop.transform);
		Text("r_cheesetotal_text", new Vector3(0, 2, 20), shop.transform);
		Obj("lockscreen", new Vector3(0, 0, 20), shop.transform);
		Box("r_previous", new Vector3(-6, 0, 20), 1f, shop.transform);
		Box("r_next", new Vector3(6, 0, 20), 1f, shop.transform);
		// The shop karts c0 to c{total} sit 10 apart at y -500, in front of vehicle_cam, which is
		// 10 behind them on z.
		for (int i = 0; i <= VehicleSelcetionGame.total; i++)
			Obj("c" + i, new Vector3(i * 10, -500, 0));
		Obj("vehicle_cam", new Vector3(0, -500, -10)).AddComponent<Camera>();
		shop.AddComponent<VehicleSelcetionGame>();
	}

	static void Sounds()
	{
		GameObject sounds = Obj("Sounds", Vector3.zero);
		// Adds twelve AudioSources, one per clip in this order. SoundScript is added only after
		// all of them exist.
		foreach (string clip in new[] { "doorslam", "doorslam_low", "wood", "metal", "brick", "stair", "wall", "crunch", "game_mainsound", "boost", "mine_explosion", "rat_death" })
			sounds.AddComponent<AudioSource>().clip = new AudioClip(clip);
		sounds.AddComponent<SoundScript>();
	}

	static GameObject Obstacle(string name, Vector3 at, bool tagged = true, Transform parent = null)
	{
		// A 2-unit shown box tagged "obstacle" unless tagged is false. Every obstacle gets a
		// MeshExploder.
		GameObject o = Shown(Box(name, at, 2f, parent, tagged ? "obstacle" : null));
		o.AddComponent<MeshExploder>();
		return o;
	}

	static void Track()
	{
		// spstart1 to spstart3 sit side by side at 0, 4 and 8 across, with spstart1 at the origin.
		for (int i = 1; i <= 3; i++)
			Obj("spstart" + i, Track(0, (i - 1) * 4)).transform.eulerAngles = TrackYaw;

		Transform spawns = Obj("spawnpoints", Vector3.zero).transform;
		for (int i = 1; i <= 3; i++)
		{
			// Spawn points come at 100, 200 and 300 along the track. Each has two door boxes and
			// five check markers s1 to s5, at local z -2 to 2.
			GameObject sp = Obj("spawnpoint" + i, Track(i * 100), spawns, "spawnpoints");
			sp.transform.eulerAngles = TrackYaw;
			Shown(Box("anim_door2_l", new Vector3(-3, 0, 0), 1f, sp.transform));
			Shown(Box("anim_door2_r", new Vector3(3, 0, 0), 1f, sp.transform));
			Transform check = Obj("spawndoor_check", Vector3.zero, sp.transform).transform;
			for (int s = 1; s <= 5; s++)
				Obj("s" + s, new Vector3(0, 0, s - 3), check);
			sp.AddComponent<SpawnpointRecogniser>();
		}

		for (int i = 0; i < 3; i++)
			Obj("special" + i, Track(150 + i * 100, 10));
		foreach (string name in new[] { "spirax_1", "spirax_2", "spirax_final" })
		{
			// spirax_1 is at 170, spirax_2 at 270 and spirax_final at 480 along the track, all 10
			// to the side.
			GameObject spirax = Box(name, Track(name == "spirax_final" ? 480 : name == "spirax_1" ? 170 : 270, 10), 4f);
			Obj("campos", new Vector3(3, 2, 0), spirax.transform).transform.eulerAngles = TrackYaw;
			Shown(Obj("door", Vector3.zero, spirax.transform));
			Obj("spiral", Vector3.zero, spirax.transform).AddComponent<SpiraxRotate>();
		}

		Transform gravity = Obj("checkpoints_holder", Vector3.zero).transform;
		// Under checkpoints_holder, local_down sits at 600 and world_down at 700. The tagged
		// wrong-way check follows at 800.
		Obj("local_down", Track(600), gravity);
		Obj("world_down", Track(700), gravity);
		Obj("wrongwaycheck1", Track(800), null, "wrongwaychecks");
		// Placed 50 below the start.
		Obj("dummysphere", Track(0, 0, -50));
		Obj("level", Vector3.zero).AddComponent<Specialpointscript>();

		string[] pickups = { "chheese1", "chheese2", "chheese3", "heeart1", "arrmor1", "booost1", "tiimer1" };
		for (int i = 0; i < pickups.Length; i++)
		{
			// Seven trigger pickups at 20 to 80 along the track, 10 apart, all 10 to the side and
			// tagged pickup_render.
			GameObject p = Shown(Box(pickups[i], Track(20 + 10 * i, -10), 1f, null, "pickup_render", true));
			p.AddComponent<SelfRotate>();
		}
		Box("key1", Track(95, -10), 1f, null, null, true);
		Box("BrokenKey1", Track(97, -10), 1f, null, null, true);

		string[] obstacles = { "brickObstacle", "woodObstacle", "rockObstacle", "stairObstacle", "ironObstacle", "Obstacle" };
		// The six tagged obstacles stand at 40 along the track, 3 apart from side 20 to side 35.
		for (int i = 0; i < obstacles.Length; i++)
			Obstacle(obstacles[i], Track(40, 20 + 3 * i));
		// The untagged hazards and the water boxes line up at 60 along the track, from side 40 on.
		Obstacle("coll_wall", Track(60, 40), false);
		Obstacle("trap", Track(60, 43), false);
		Obstacle("hollowObstacle", Track(60, 46), false);
		Obstacle("mine", Track(60, 49), false);
		Box("water", Track(60, 52), 4f);
		Box("water2", Track(60, 56), 4f);
		Box("tunnel_1", Track(900), 6f, null, null, true);

		Transform animated = Obj("animated", Track(120, 30)).transform;
		// Four children share the name "animatedObstacle", 10 apart on local z, each with a
		// different script.
		Crusher crusher = Obstacle("animatedObstacle", new Vector3(0, 0, 0), false, animated).AddComponent<Crusher>();
		crusher.myanimcurve = new AnimationCurve(new Keyframe(0, 0.05f), new Keyframe(1, 0.2f));
		Axe axe = Obstacle("animatedObstacle", new Vector3(0, 0, 10), false, animated).AddComponent<Axe>();
		axe.myanimcurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		Obstacle("animatedObstacle", new Vector3(0, 0, 20), false, animated).AddComponent<HotLine>();
		Obstacle("animatedObstacle", new Vector3(0, 0, 30), false, animated).AddComponent<SelfRotate>();

		GameObject boat = Obj("boat", Track(200, 50));
		boat.AddComponent<Buoyancy>();
		// Kinematic, so physics does not move the boat by itself.
		boat.AddComponent<Rigidbody>().isKinematic = true;
		boat.AddComponent<NewBehaviourScript>();
		Obj("cuttingring", Track(250, 30)).AddComponent<CuttingRing>();
		Obj("fan", Track(260, 30)).AddComponent<FanSpin>();
		Obj("diamond", Track(270, 30)).AddComponent<CloseZoom>();
		Obj("coin", Track(280, 30)).AddComponent<Coins>();
		GameObject doorway = Obj("doorway", Track(320, 0));
		doorway.transform.eulerAngles = TrackYaw;
		GameObject left = Shown(Box("slidedoor_l", new Vector3(-2, 0, 0), 1f, doorway.transform));
		left.AddComponent<AudioSource>().clip = new AudioClip("creak");
		left.AddComponent<AnimDoorL>();
		Shown(Box("slidedoor_r", new Vector3(2, 0, 0), 1f, doorway.transform)).AddComponent<AnimDoorR>();
		GameObject scenery = Obj("scenery", Track(350, -40));
		foreach (string rock in new[] { "rock_a", "rock_b" })
		{
			// rock_a sits at 0 and rock_b at 5. Each gets a one-triangle mesh, giving
			// CombineChildren child meshes to work on.
			GameObject part = Shown(Obj(rock, new Vector3(rock == "rock_a" ? 0 : 5, 0, 0), scenery.transform));
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { Vector3.zero, Vector3.right, Vector3.up };
			mesh.triangles = new[] { 0, 1, 2 };
			part.AddComponent<MeshFilter>().sharedMesh = mesh;
		}
		scenery.AddComponent<CombineChildren>();

		// Two objects per particle tag, 100 below the start. Their tags are what LoadedEffects
		// searches for.
		foreach (string tag in new[] { "cheese_particle", "armor_particle", "boost_particle", "heart_particle" })
			for (int i = 0; i < 2; i++)
				Obj(tag + i, Track(0, 0, -100), null, tag);
		// The mine explosion's destroy timer starts disabled.
		Obj("mineExplosion", Track(0, 0, -100)).AddComponent<CFX_AutoDestructShuriken>().enabled = false;
	}

	/// <summary>
	/// A kart: the chassis with its scripts, the body ("Kart", two materials on kart 0), the rat,
	/// the marker anchor and four wheels. Also the prefab KartParentSmall{n} of Resources.
	/// </summary>
	public static GameObject Kart(int n)
	{
		// Names the root KartParentSmall{n}, the same name that the Resources lookup in Install
		// parses.
		GameObject kart = Obj("KartParentSmall" + n, Vector3.zero);
		kart.AddComponent<Rigidbody>();
		kart.transform.localScale = new Vector3(1.5f, 1f, 2.5f);
		kart.AddComponent<Collider>();
		kart.AddComponent<MainController>();
		CarMoveS move = kart.AddComponent<CarMoveS>();
		move.downforce = 50f;
		kart.AddComponent<WheelAirCheck>();
		// Kart 0's body has two Diffuse materials. Every other kart has one.
		GameObject body = Shown(Obj("Kart", Vector3.zero, kart.transform), n == 0 ? new[] { "Diffuse", "Diffuse" } : new[] { "Diffuse" });
		body.AddComponent<MeshExploder>();
		Shown(Obj("rat", new Vector3(0, 0.5f, 0), kart.transform));
		Obj("dummyspherepos", new Vector3(0, 0, 20), kart.transform);
		// The two skid anchors sit behind the body, at local z -1.
		GameObject leftskid = Obj("leftskid", new Vector3(-1, 0, -1), kart.transform), rightskid = Obj("rightskid", new Vector3(1, 0, -1), kart.transform);
		foreach (string wheel in new[] { "wheel_fl", "wheel_fr", "wheel_rl", "wheel_rr" })
		{
			// The name decides the spot: a final "l" gives x -1, and "_f" gives z 1. So wheel_rl
			// is at (-1, -0.5, -1).
			GameObject w = Obj(wheel, new Vector3(wheel.EndsWith("l") ? -1 : 1, -0.5f, wheel.Contains("_f") ? 1 : -1), kart.transform);
			WheelCollider wc = w.AddComponent<WheelCollider>();
			// Front wheels get wheelrotation. Rear wheels get wheelrotationnoturn plus both skid
			// anchors.
			if (wheel.Contains("_f"))
				w.AddComponent<wheelrotation>().wc = wc;
			else
			{
				wheelrotationnoturn back = w.AddComponent<wheelrotationnoturn>();
				back.wc = wc;
				back.leftskid = leftskid;
				back.rightskid = rightskid;
			}
		}
		return kart;
	}

	/// <summary>The particle effects play once when the level loads, then wait in the pool.</summary>
	class LoadedEffects : MonoBehaviour
	{
		/// <summary>
		/// At its Start, deactivates every object carrying one of the four particle tags.
		/// </summary>
		void Start()
		{
			foreach (string tag in new[] { "cheese_particle", "armor_particle", "boost_particle", "heart_particle" })
				foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
					g.SetActive(false);
		}
	}
}
