/*
 * Drives the game from outside, as a player would. Start must run first: it fixes the frame time,
 * registers the scene builders and loads the menu. Tap, TapGui, Click, Press and Release each
 * change input or a UI button and then run one frame through EngineHost.Step, so their effect is
 * in place before the next command. Speed, Place, Touch and Stay change the kart or send messages
 * without stepping, so a following Frames call is what lets the scripts react. Screen builds a
 * text summary from the scene objects, MainController and PlayerProperties as the last frame left
 * them.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's side of the host: taps, keys, UI clicks, the kart's speed and place, the contacts
/// Unity would report, the frames, and what the screen shows.
/// </summary>
public static class Player
{
	public static void Start()
	{
		// Set before the menu is loaded, so the first frame already uses the 1/30 s step (about
		// 0.0333 s).
		EngineHost.DefaultDeltaTime = 1f / 30f;
		// Install has to come before Load, because it fills the scene list and sets the builder
		// that Load relies on.
		Scenes.Install();
		EngineHost.Load(Scenes.Menu);
	}

	/// <summary>
	/// Runs nothing when n is zero or negative.
	/// </summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			EngineHost.Step();
	}

	/// <summary>Releases the mouse at a screen point (y up from the bottom) and runs that frame.</summary>
	public static void Tap(float x, float y)
	{
		// The point is in screen pixels with y measured up from the bottom edge.
		Input.ReleaseMouse(new Vector3(x, y, 0));
		EngineHost.Step();
	}

	/// <summary>Taps where the object shows through the camera (the main camera by default).</summary>
	public static void Tap(string name, string camera = null)
	{
		// A camera name that matches no object, or an object with no Camera, fails here with a
		// NullReferenceException, which Program reports as a bad line.
		Camera cam = camera == null ? Camera.main : GameObject.Find(camera).camera;
		// WorldToScreenPoint already gives y up from the bottom, which is what Tap(x, y) expects.
		// The depth in z is dropped.
		Vector3 p = cam.WorldToScreenPoint(GameObject.Find(name).transform.position);
		Tap(p.x, p.y);
	}

	/// <summary>Taps the middle of the GUI button that the last frame drew with this content.</summary>
	public static void TapGui(string content)
	{
		// Last picks the most recent matching draw of that frame. If nothing matches, Linq throws
		// InvalidOperationException.
		GUI.Item b = GUI.Drawn.Last(i => i.kind == "button" && i.content == content);
		// GUI rects count y down from the top, so the centre is flipped. With a screen height of
		// 480 and a rect at y 100 with height 40, the centre is 120 from the top, so the tap lands
		// at 480 - 120 = 360.
		Tap(b.rect.x + b.rect.width / 2f, UnityEngine.Screen.height - (b.rect.y + b.rect.height / 2f));
	}

	/// <summary>Clicks a shown UI button and runs that frame.</summary>
	public static void Click(string button)
	{
		// Invokes the listeners directly, with no hit test, so the button only has to exist under
		// that name.
		GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
		EngineHost.Step();
	}

	public static void Press(KeyCode key)
	{
		Input.PressKey(key);
		EngineHost.Step();
	}

	public static void Release(KeyCode key)
	{
		Input.ReleaseKey(key);
		EngineHost.Step();
	}

	/// <summary>
	/// Replaces the whole velocity, so any sideways drift is dropped. A negative speed sends the
	/// kart backward along its heading.
	/// </summary>
	public static void Speed(float speed) { CarMoveS.chassis.rigidbody.velocity = CarMoveS.chassis.transform.forward * speed; }

	/// <summary>
	/// Moves only the chassis transform and leaves its velocity unchanged.
	/// </summary>
	public static void Place(Vector3 position) { CarMoveS.chassis.transform.position = position; }
	public static void Place(string name) { Place(GameObject.Find(name).transform.position); }

	/// <summary>The contact Unity reports: a trigger enter for a trigger, else a collision.</summary>
	public static void Touch(string name, string target = null)
	{
		// The message is chosen by the touched object's own collider: a trigger gets
		// OnTriggerEnter with the collider, and anything else gets OnCollisionEnter with a
		// Collision built from it.
		Collider c = GameObject.Find(name).collider;
		// With no target, the contact goes to the current kart chassis.
		GameObject to = target == null ? CarMoveS.chassis : GameObject.Find(target);
		// DontRequireReceiver means a target that has no handler is silently skipped rather than
		// reported.
		if (c.isTrigger)
			to.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
		else
			to.SendMessage("OnCollisionEnter", new Collision(c), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Always sends OnTriggerStay, whether or not the named collider is a trigger.
	/// </summary>
	public static void Stay(string name, string target = null)
	{
		GameObject to = target == null ? CarMoveS.chassis : GameObject.Find(target);
		to.SendMessage("OnTriggerStay", GameObject.Find(name).collider, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Gives "" for a missing object or one without a TextMesh, so Screen can list HUD fields that
	/// are absent.
	/// </summary>
	static string Text(string name)
	{
		GameObject g = GameObject.Find(name);
		TextMesh t = g != null ? g.GetComponent<TextMesh>() : null;
		return t != null ? t.text : "";
	}

	/// <summary>
	/// True only when a renderer exists and is disabled. A missing object or renderer counts as not
	/// hidden.
	/// </summary>
	static bool Hidden(GameObject g)
	{
		return g != null && g.renderer != null && !g.renderer.enabled;
	}

	/// <summary>
	/// Scenes marks closed menus with a zero scale. lossyScale includes the parents, so a menu
	/// under reportcam (built at scale zero) stays closed until reportcam is grown as well.
	/// </summary>
	static bool Open(string name)
	{
		GameObject g = GameObject.Find(name);
		return g != null && g.transform.lossyScale.x > 0f;
	}

	/// <summary>What the screen shows after the last frame.</summary>
	public static string Screen()
	{
		var s = new StringBuilder();
		// The first line gives the frame count and the loaded scene name.
		s.AppendFormat("[frame {0}] {1}", Time.frameCount, Application.loadedLevelName);
		s.Append("\n  gui: " + string.Join(" | ", GUI.Drawn));
		// The menu has no kart or HUD, so this branch returns early, before the level fields that
		// would look those up.
		if (Application.loadedLevelName == Scenes.Menu)
		{
			Camera cam = Camera.main;
			s.AppendFormat("\n  camera {0} angles {1}, kart {2}, cheese {3}", cam.transform.position, cam.transform.eulerAngles, VehicleSelection.index, PlayerProperties.cheesecount_total);
			// The lockscreen object's presence is what marks the shown kart as locked. The price
			// comes from the cost_text UI text.
			s.Append(GameObject.Find("lockscreen") ? ", locked, price " + GameObject.Find("cost_text").GetComponent<UnityEngine.UI.Text>().text : "");
			// Lists only the buttons that exist right now. The cheese and life buttons are checked
			// for numbers 1 to 6 in pairs, whatever VehicleSelection.total is.
			s.Append("\n  buttons: " + string.Join(" ", new[] { "but_next", "but_prev", "but_play", "but_back", "but_buy" }.Concat(Enumerable.Range(1, 6).SelectMany(i => new[] { "but_cheese" + i, "but_life" + i })).Where(b => GameObject.Find(b))));
			return s.ToString();
		}
		// The sublevel is shown plus one, so the first sector reads 1. Speed is the length of the
		// velocity vector, with one decimal.
		s.AppendFormat("\n  state {0}, sector {1}, difficulty {2}, lives {3}, cheese total {4}, kart {5} at {6} speed {7:F1}{8}", MainController.state, MainController.sublevel + 1,
			MainController.difficulty, PlayerProperties.number_of_lives, PlayerProperties.cheesecount_total, CarMoveS.chassis.name, CarMoveS.chassis.transform.position,
			CarMoveS.chassis.rigidbody.velocity.magnitude, Hidden(CarMoveS.chassis.transform.FindChild("Kart").gameObject) ? ", body hidden" : "");
		s.AppendFormat("\n  main camera at {0} angles {1}", Camera.main.transform.position, Camera.main.transform.eulerAngles);
		// Format index 9 is the HudCam Plane's x scale, printed next to the cheese count. The
		// flags at the end appear only while their objects exist.
		s.AppendFormat("\n  hud: {0} | {1} | cheese {2} (plane {9:F2}) | required {3} | routes {4} | {5}{6}{7}{8}{10}", Text("distance_hud"), Text("life_hud"), Text("cheese_hud"),
			Text("cheeserequired_hud"), Text("routes_hud"), Text("text_321"), GameObject.Find("wrongway") ? " | WRONG WAY" : "", GameObject.Find("pause_alert") ? " | PAUSED" : "", GameObject.Find("difficulty_increased_text") ? " | DIFFICULTY INCREASED" : "",
			GameObject.Find("HudCam").transform.FindChild("Plane").localScale.x, Hidden(GameObject.Find("mine")) ? " | mine hidden" : "");
		if (Open("r_gameover_menu"))
			s.AppendFormat("\n  game over: cheese {0}, distance {1}, bonus {2}, score {3}, high score {4}, total {5}", Text("r_cheese_gameover"), Text("r_distance_gameover"),
				Text("r_bonuscheese_gameover"), Text("r_score_gameover"), Text("r_highscore_gameover"), Text("r_cheese_total"));
		if (Open("r_crashed_menu"))
			s.AppendFormat("\n  crashed ({0}): lives {1}, covered {2}", MainController.r_pic.renderer.material.mainTexture, Text("r_life_crashed"), Text("r_areacovered"));
		if (Open("r_checkpoint_menu"))
			s.AppendFormat("\n  checkpoint: cheese {0}, distance {1}, covered {2}", Text("r_cheese_checkpoint"), Text("r_distance_checkpoint"), Text("r_areacovered"));
		// The shop counts as open whenever r_container's local x is off zero, the same rule as the
		// comment in Scenes.
		if (MainController.r_container.transform.localPosition.x != 0f)
			s.AppendFormat("\n  shop: kart {0}{1}, cheese {2}", VehicleSelcetionGame.index, VehicleSelcetionGame.lockscreen.activeSelf ? " locked, price " + Text("r_cost_text") : "", Text("r_cheesetotal_text"));
		return s.ToString();
	}
}
