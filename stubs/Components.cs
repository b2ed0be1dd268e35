// Stand-in for the Unity engine (not the engine): plain components and assets. Nothing is
// rendered and no physics is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	public class PhysicMaterial : Object { }
	public class Mesh : Object { }
	public class Texture : Object { public int width, height; }
	public class TextAsset : Object { public string text; }
	public class AudioClip : Object { public float length; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		private bool _instanced;

		// The first use of material gives this renderer its own copy, as the engine does.
		public Material material
		{
			get
			{
				if (!_instanced && sharedMaterial != null) sharedMaterial = new Material(sharedMaterial);
				_instanced = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; _instanced = true; }
		}
	}

	public class MeshFilter : Component { public Mesh mesh; }
	public class TextMesh : Component { public string text = ""; }
	public class ParticleEmitter : Component { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	/// <summary>No simulation: a body is always asleep and forces move nothing.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool IsSleeping() { return true; }
		public void AddExplosionForce(float force, Vector3 position, float radius) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		private float _start = float.NegativeInfinity;

		public void Play() { _start = Time.time; }
		public bool isPlaying { get { return clip != null && (loop ? _start > float.NegativeInfinity : Time.time - _start < clip.length); } }
	}

	public class AnimationState
	{
		public string name;
		public float length, speed = 1, time;
	}

	/// <summary>Named states whose lengths are scene data; playing one only records it.</summary>
	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public string playing;

		public void AddClip(string name, float length) { _states[name] = new AnimationState { name = name, length = length }; }
		public AnimationState this[string name] { get { return _states[name]; } }
		public bool Play(string name) { playing = name; return true; }
		public void CrossFade(string name, float fadeLength) { playing = name; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public float aspect { get { return 1.0f * Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				// Unity returns the first enabled camera tagged MainCamera. This stub does not
				// check the camera's enabled flag.
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (g.camera) return g.camera;
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = new Vector3((p.x / Screen.width * 2 - 1) * t * aspect, (p.y / Screen.height * 2 - 1) * t, 1);
			// The ray starts at the camera's position, while Unity starts it on the near clip
			// plane.
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / l.z / (t * aspect) + 1) * 0.5f * Screen.width, (l.y / l.z / t + 1) * 0.5f * Screen.height, l.z);
		}
	}
}
