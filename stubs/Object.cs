// Stand-in for the Unity engine (not the engine): objects, components, messages and coroutines,
// kept plain so the game's scripts run off the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		// A destroyed object compares equal to null and is false, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }
		public static void DestroyObject(Object o) { Destroy(o); }
		public static void DestroyImmediate(Object o) { Engine.Kill(o); }
		/// <summary>
		/// For a child object this marks its root as kept, while Unity accepts only root objects
		/// and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { Engine.Root(o).keep = true; }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are collected, so typeof(GameObject) gives an empty array here,
			// while Unity returns the active GameObjects.
			List<Component> found = new List<Component>();
			foreach (GameObject g in Engine.objects)
				if (g.active)
					foreach (Component c in g.components)
						if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			Object[] result = (Object[])System.Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefab, keep;
		private bool _active = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		// Activating an object wakes the components that were never awake.
		public bool active
		{
			get { return _active; }
			set
			{
				bool wake = value && !_active;
				_active = value;
				if (wake) foreach (Component c in components.ToArray()) Engine.Wake(c);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform t in transform) t.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			Engine.Wake(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public GUITexture guiTexture { get { return GetComponent(typeof(GUITexture)) as GUITexture; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, while Unity throws.
			return Engine.objects.FindAll(g => g.active && g.tag == tag).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			g.AddComponent(typeof(MeshFilter));
			g.AddComponent(typeof(Renderer));
			// Every primitive gets a BoxCollider and a MeshFilter with no mesh, while Unity gives
			// a sphere a SphereCollider, a capsule a CapsuleCollider, and each a built-in mesh.
			g.AddComponent(typeof(BoxCollider));
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Transform transform { get { return owner.transform; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Collider collider { get { return owner.collider; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Animation animation { get { return owner.animation; } }
		public Camera camera { get { return owner.camera; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
		public AudioSource audio { get { return owner.audio; } }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }

		internal Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			c.destroyed = false;
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) m.awoken = m.started = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.Resume(c, false);
			if (!c.done) Engine.routines.Add(c);
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Engine.routines) if (c.owner == this) c.done = true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool atEnd, done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Done at once: a scene loads while it is asked for.</summary>
	public class AsyncOperation : YieldInstruction { }
}
