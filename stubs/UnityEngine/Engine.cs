// A stand-in of the Unity engine: the frame loop, scenes, time, input, GUI, physics queries,
// PlayerPrefs, Resources and logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>What Unity does between the scripts' calls; the host drives it one frame at a time.</summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool buildingAsset;
		internal static double time;
		internal static string pendingLevel;

		/// <summary>The scenes by build index; index 0 starts the game.</summary>
		public static readonly List<string> Scenes = new List<string>();
		/// <summary>Builds a scene's objects by its name.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>The frame time while Application.targetFrameRate is not set.</summary>
		public static float DefaultDeltaTime = 0.02f;

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes, then the builder runs.</summary>
		public static void Load(string scene)
		{
			pendingLevel = null;
			foreach (GameObject g in objects.Where(g => !g.destroyed && g.transform.parent == null && !g.keep).ToList())
				Kill(g);
			pendingDestroy.Clear();
			Application.loadedLevelName = scene;
			SceneBuilder(scene);
		}

		/// <summary>Builds a prefab: its objects stay out of the scene until instantiated.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			buildingAsset = true;
			try { return build(); }
			finally { buildingAsset = false; }
		}

		/// <summary>Each behaviour is checked just before it is handed out, so one that an earlier call disabled or destroyed is skipped.</summary>
		static IEnumerable<MonoBehaviour> Running()
		{
			return objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList()
				.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
				.Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);
		}

		static void Phase(string method)
		{
			foreach (MonoBehaviour b in Running())
				if (b.started)
					b.Call(method, null);
		}

		/// <summary>One frame, in Unity's order.</summary>
		public static void Step()
		{
			float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : DefaultDeltaTime;
			Time.deltaTime = dt;
			time += dt;
			Time.frameCount++;
			foreach (MonoBehaviour b in Running())
			{
				if (!b.awoken)
					b.DoAwake();
				if (!b.started)
				{
					b.started = true;
					b.Call("Start", null);
				}
			}
			Phase("FixedUpdate");
			foreach (Rigidbody r in objects.Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null && !r.isKinematic).ToList())
				r.transform.position += r.velocity * dt;
			Phase("Update");
			foreach (MonoBehaviour b in objects.Where(g => !g.destroyed).ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
			{
				foreach (Coroutine c in b.coroutines.ToList())
				{
					if (!b.gameObject.activeInHierarchy || b.destroyed)
						c.done = true;
					else if (!c.done && Time.frameCount >= c.resumeFrame && time + 1e-6 >= c.resumeTime)
						Guard(b, c.Advance);
				}
				b.coroutines.RemoveAll(c => c.done);
			}
			Phase("LateUpdate");
			FlushDestroys();
			GUI.drawn.Clear();
			Phase("OnGUI");
			FlushDestroys();
			Input.Clear();
			if (pendingLevel != null)
				Load(pendingLevel);
		}

		static void FlushDestroys()
		{
			foreach (Object o in pendingDestroy.ToList())
			{
				if (o is GameObject g)
					Kill(g);
				else if (o is Component c && !(c is Transform))
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
				else
					o.destroyed = true;
			}
			pendingDestroy.Clear();
		}

		static void Kill(GameObject g)
		{
			foreach (Transform child in g.transform.children.ToList())
				Kill(child.gameObject);
			g.transform.Attach(null);
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			objects.Remove(g);
		}

		/// <summary>An exception in a script is logged and the game goes on, as in Unity.</summary>
		internal static void Guard(MonoBehaviour b, Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				Exception inner = e is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
				Debug.LogError(inner.GetType().Name + " in " + b.GetType().Name + " on " + b.name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; } = 0.02f;
		/// <summary>Advances with the frames, so runs repeat.</summary>
		public static float realtimeSinceStartup { get { return (float)EngineHost.time; } }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) { EngineHost.pendingLevel = EngineHost.Scenes[index]; }
		public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	/// <summary>The host sets the input of the next frame; each read holds for that frame only.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool mouseUp;
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static void PressKey(KeyCode key) { down.Add(key); }
		public static void ReleaseKey(KeyCode key) { up.Add(key); }
		/// <summary>The mouse button is released at this screen point (y up from the bottom).</summary>
		public static void ReleaseMouse(Vector3 position)
		{
			mousePosition = position;
			mouseUp = true;
		}

		internal static void Clear()
		{
			down.Clear();
			up.Clear();
			mouseUp = false;
		}
	}

	/// <summary>Nothing is drawn: each frame keeps a list of what was.</summary>
	public static class GUI
	{
		public struct Item
		{
			public string kind, content;
			public Rect rect;
			public override string ToString() { return kind + " " + content; }
		}

		internal static readonly List<Item> drawn = new List<Item>();
		public static IReadOnlyList<Item> Drawn { get { return drawn; } }
		public static Color backgroundColor;

		static string Name(Texture t) { return t != null ? t.name : "(none)"; }
		static void Record(string kind, string content, Rect r) { drawn.Add(new Item { kind = kind, content = content, rect = r }); }

		public static void DrawTexture(Rect r, Texture t) { Record("texture", Name(t), r); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", text, r); }
		public static bool Button(Rect r, Texture t) { Record("button", Name(t), r); return Hit(r); }
		public static bool Button(Rect r, string text, GUIStyle style) { Record("button", text, r); return Hit(r); }

		/// <summary>GUI y runs down from the top, the mouse's up from the bottom.</summary>
		static bool Hit(Rect r)
		{
			return Input.GetMouseButtonUp(0) && r.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }

		/// <summary>Each enabled collider is a box the size of its lossy scale around its position.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 d = direction.normalized;
			foreach (GameObject g in EngineHost.objects.Where(g => !g.destroyed && g.activeInHierarchy))
			{
				foreach (Collider c in g.components.OfType<Collider>().Where(c => c.enabled && !(c is WheelCollider)))
				{
					Vector3 p = g.transform.position, s = g.transform.lossyScale;
					float near = float.NegativeInfinity, far = float.PositiveInfinity;
					for (int i = 0; i < 3 && near <= far; i++)
					{
						float o = i == 0 ? origin.x - p.x : i == 1 ? origin.y - p.y : origin.z - p.z;
						float dir = i == 0 ? d.x : i == 1 ? d.y : d.z;
						float half = MathF.Abs(i == 0 ? s.x : i == 1 ? s.y : s.z) / 2f;
						if (MathF.Abs(dir) < 1e-9f)
						{
							if (MathF.Abs(o) > half)
								far = float.NegativeInfinity;
							continue;
						}
						float t1 = (-half - o) / dir, t2 = (half - o) / dir;
						near = MathF.Max(near, MathF.Min(t1, t2));
						far = MathF.Min(far, MathF.Max(t1, t2));
					}
					// A ray that starts inside a collider does not hit it, as in Unity.
					if (near <= far && near >= 0f && near <= maxDistance && near < hit.distance && s.x * s.y * s.z != 0f)
						hit = new RaycastHit { distance = near, point = origin + d * near, collider = c };
				}
			}
			return hit.collider != null;
		}
	}

	/// <summary>Kept in a file that outlives the program.</summary>
	public static class PlayerPrefs
	{
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "kartgame", "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		public static string path
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value));
		}

		static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return int.TryParse(Get(key), out int v) ? v : 0; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : 0f; }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
	}

	public static class Resources
	{
		/// <summary>The game's Resources folder: a file named as the code loads it gives a texture of that name.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		/// <summary>Builds a prefab by name (as EngineHost.BuildAsset), or gives null.</summary>
		public static Func<string, GameObject> Prefabs;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object o) && o)
				return o;
			if (Prefabs != null && (o = EngineHost.BuildAsset(() => Prefabs(path))) != null)
				return loaded[path] = o;
			if (Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0)
				return loaded[path] = new Texture2D(1, 1) { name = path };
			return null;
		}
	}

	/// <summary>Each log is a line on standard output.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Random
	{
		static System.Random r = new System.Random(0);
		public static int seed { set { r = new System.Random(value); } }
		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return max > min ? r.Next(min, max) : min; }
	}

	public static class SystemInfo
	{
		/// <summary>A stable id of this machine.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
	}
}
