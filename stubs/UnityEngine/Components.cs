// A stand-in of the Unity engine: the built-in components and assets that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A 60 degree perspective camera over Screen.width x Screen.height.</summary>
	public sealed class Camera : Behaviour
	{
		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return EngineHost.objects.Where(g => !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		public static Camera mainCamera { get { return main; } }

		static float TanHalf { get { return MathF.Tan(30f * Mathf.Deg2Rad); } }
		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		Vector3 ScreenToLocal(Vector3 s, float z)
		{
			float nx = 2f * s.x / Screen.width - 1f, ny = 2f * s.y / Screen.height - 1f;
			return new Vector3(nx * TanHalf * Aspect * z, ny * TanHalf * z, z);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			return new Ray(transform.position, transform.rotation * ScreenToLocal(screen, 1f));
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			return transform.position + transform.rotation * ScreenToLocal(screen, screen.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1f) * Screen.width / 2f,
				(l.y / (l.z * TanHalf) + 1f) * Screen.height / 2f, l.z);
		}
	}

	/// <summary>No solver: a non-kinematic body moves by its velocity each frame.</summary>
	public sealed class Rigidbody : Component
	{
		bool kinematic;
		public Vector3 velocity, angularVelocity, centerOfMass;
		/// <summary>
		/// Gravity never acts in this stub whatever useGravity holds, unlike Unity, where it pulls
		/// a non-kinematic body down.
		/// </summary>
		public bool useGravity = true;

		/// <summary>Making the body kinematic zeroes its velocities.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				kinematic = value;
				if (value)
					velocity = angularVelocity = Vector3.zero;
			}
		}

		/// <summary>Only ForceMode.VelocityChange changes the motion here.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.VelocityChange && !kinematic)
				velocity += force;
		}
		/// <summary>
		/// As with forces, only VelocityChange adds to angularVelocity here; in Unity every
		/// ForceMode turns a non-kinematic body.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.VelocityChange && !kinematic)
				angularVelocity += torque;
		}
		/// <summary>
		/// Does nothing here; in Unity it puts the body to sleep.
		/// </summary>
		public void Sleep() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	/// <summary>The ground hit is set by the host.</summary>
	public sealed class WheelCollider : Collider
	{
		public bool isGrounded = true;
		public float sidewaysSlip;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit { sidewaysSlip = isGrounded ? sidewaysSlip : 0f };
			return isGrounded;
		}
	}

	public struct WheelHit
	{
		public float sidewaysSlip;
	}

	public sealed class Collision
	{
		public Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public Material material
		{
			// Gives the shared first material itself, whereas Unity's getter hands back a copy
			// made for this renderer.
			get { return materials.Length > 0 ? materials[0] : null; }
			set
			{
				if (materials.Length == 0)
					materials = new Material[1];
				materials[0] = value;
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// The same object as sharedMesh, whereas Unity's mesh getter gives this filter its own
		/// copy.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public sealed class Mesh : Object
	{
		List<int[]> submeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public int subMeshCount { get { return submeshes.Count; } }
		public int[] triangles
		{
			get { return submeshes.SelectMany(t => t).ToArray(); }
			set { submeshes = new List<int[]> { value }; }
		}
		public int[] GetTriangles(int submesh) { return submeshes[submesh]; }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		/// <summary>
		/// An unknown name gives a new shader here, unlike Unity, which returns null.
		/// </summary>
		public static Shader Find(string name)
		{
			if (!shaders.TryGetValue(name, out Shader s))
				shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public sealed class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; name = shader.name; }
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>No sound device: each sound is a line on standard output.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;

		public void PlayOneShot(AudioClip clip)
		{
			playing = true;
			Console.WriteLine("[sound] " + (clip != null ? clip.name : "none") + " on " + name);
		}

		/// <summary>Stops what this source plays; a line only when something was playing.</summary>
		public void Stop()
		{
			if (playing)
				Console.WriteLine("[sound] stop on " + name);
			playing = false;
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Evaluated linearly between the keys the host sets, clamped outside them.</summary>
	public sealed class AnimationCurve
	{
		readonly Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

		public float Evaluate(float t)
		{
			if (keys.Length == 0)
				return 0f;
			if (t <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public sealed class GUIStyle { }
}
