// A stand-in of the Unity engine: objects, components, behaviours and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		/// <summary>A destroyed object is false and equals null, as in Unity.</summary>
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o)
		{
			if (Alive(o))
				EngineHost.pendingDestroy.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null)
				g.keep = true;
		}

		/// <summary>A deep copy of the object, its children and components, named "...(Clone)".</summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here, and a Component throws InvalidCastException;
			// Unity's Instantiate clones the component's object and returns the copied component.
			GameObject g = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(g, null, map);
			clone.name = g.name + "(Clone)";
			foreach (Object o in map.Values)
			{
				if (!(o is MonoBehaviour b))
					continue;
				// Remaps only direct Object fields declared below MonoBehaviour, so references
				// held in arrays or lists still point at the original, unlike Unity, which remaps
				// serialized references there too.
				for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(b) is Object v && map.TryGetValue(v, out Object mapped))
							f.SetValue(b, mapped);
			}
			foreach (Object o in map.Values)
				if (o is MonoBehaviour b && b.gameObject.activeInHierarchy)
					b.DoAwake();
			return clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name) { tag = src.tag };
			dst.activeSelf = src.activeSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.Attach(parent);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				// Copies every field, private and non-serialized ones included, and shares lists
				// with the original; Unity copies only serialized fields and gives the clone its
				// own lists.
				var copy = (Component)c.MemberwiseClone();
				copy.go = dst;
				if (copy is MonoBehaviour b)
					b.ResetRun();
				dst.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToList())
				CloneTree(child.gameObject, dst.transform, map);
			return dst;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, asset;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			asset = EngineHost.buildingAsset;
			components.Add(new Transform { go = this });
			if (!asset)
				EngineHost.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>An active object by name.</summary>
		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity's Find also takes a path made of a parent name, a
			// slash and a child name.
			return EngineHost.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An unknown tag gives an empty array here, where Unity throws for a tag that is not
			// defined.
			return EngineHost.objects.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		/// <summary>The object itself first, then its active children depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();
		}
		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			if (activeInHierarchy)
				Collect(this, type, found);
			return found.ToArray();
		}
		static void Collect(GameObject g, Type type, List<Component> found)
		{
			found.AddRange(g.components.Where(type.IsInstanceOfType));
			foreach (Transform child in g.transform.children)
				if (child.gameObject.activeSelf)
					Collect(child.gameObject, type, found);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string type)
		{
			Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + type)
				?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type)).First(x => x != null);
			return AddComponent(t);
		}
		/// <summary>Awake at once on an active object; Start before the first Update.</summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour b && !asset && activeInHierarchy)
				b.DoAwake();
			return c;
		}

		/// <summary>Calls the method on every MonoBehaviour of the object that has it.</summary>
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				received |= b.Call(method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public AudioSource audio { get { return go.audio; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal string name;
		internal int resumeFrame;
		internal double resumeTime;
		internal bool done;

		/// <summary>Runs the routine to its next yield and says when it wakes.</summary>
		internal void Advance()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			resumeFrame = Time.frameCount + 1;
			// Any yield other than WaitForSeconds, a yielded Coroutine included, waits one frame
			// only; in Unity a yielded coroutine makes the caller wait until it finishes.
			resumeTime = routine.Current is WaitForSeconds w ? EngineHost.time + w.seconds : 0;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal void ResetRun()
		{
			awoken = started = false;
			coroutines = new List<Coroutine>();
		}

		/// <summary>Runs the routine at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine };
			coroutines.Add(c);
			EngineHost.Guard(this, c.Advance);
			return c;
		}

		/// <summary>Starts this behaviour's coroutine method by its name, so it can be stopped by name.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			Coroutine c = StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
			c.name = methodName;
			return c;
		}

		/// <summary>Stops only the coroutines started by that name, as Unity does.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines)
				if (c.name == methodName)
					c.done = true;
		}

		internal void DoAwake()
		{
			awoken = true;
			Call("Awake", null);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>Calls the named method if this behaviour has it; an exception is logged, as Unity does.</summary>
		internal bool Call(string method, object value)
		{
			if (!methods.TryGetValue((GetType(), method), out MethodInfo[] found))
			{
				found = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == method && m.GetParameters().Length <= 1).ToArray();
				methods[(GetType(), method)] = found;
			}
			MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? found.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
				return false;
			EngineHost.Guard(this, () => m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
			return true;
		}
	}

	public sealed class Transform : Component
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return p; }
			set
			{
				Vector3 pos = position, lossy = lossyScale;
				Quaternion rot = rotation;
				Attach(value);
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(lossy.x / ps.x, lossy.y / ps.y, lossy.z / ps.z);
			}
		}

		internal void Attach(Transform parent)
		{
			if (p != null)
				p.children.Remove(this);
			p = parent;
			if (p != null)
				p.children.Add(this);
		}

		public Vector3 position
		{
			get { return p == null ? lp : p.TransformPoint(lp); }
			set { lp = p == null ? value : p.worldToLocalMatrix.MultiplyPoint(value); }
		}
		public Quaternion rotation
		{
			get { return p == null ? lr : p.rotation * lr; }
			set { lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls);
				return p == null ? m : p.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 v) { return localToWorldMatrix.MultiplyPoint(v); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 v) { return rotation * v; }

		/// <summary>Euler angles in the object's own space.</summary>
		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }

		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space space) { position += space == Space.Self ? TransformDirection(t) : t; }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 point) { LookAt(point, Vector3.up); }
		public void LookAt(Vector3 point, Vector3 worldUp)
		{
			if ((point - position).magnitude > 1e-5f)
				rotation = Quaternion.LookRotation(point - position, worldUp);
		}

		/// <summary>The direct child of that name, active or not.</summary>
		public Transform FindChild(string name) { return children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == name); }
	}
}
