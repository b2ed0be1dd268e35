// Stand-in for the Unity engine (not the engine): the frame loop, scene loading and object
// lifetime. Engine is not Unity API: it is the host's handle on the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
		private static List<Component> _sleeping;
		private static bool _inFrame;
		private static string _nextLevel;

		/// <summary>Scene builders by scene name; a loaded scene runs its builder.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		/// <summary>Every scene name loaded, in order.</summary>
		public static readonly List<string> loaded = new List<string>();
		public static bool quit;

		/// <summary>Every object in the scene, prefabs left out.</summary>
		public static GameObject[] Objects() { return objects.ToArray(); }

		/// <summary>Steps one frame: Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
		public static void Step(float deltaTime)
		{
			_inFrame = true;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// fixedTime moves by the frame's deltaTime and no FixedUpdate message is ever sent.
			// Unity advances fixedTime in fixed steps and calls FixedUpdate on each step.
			Time.fixedTime += deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour m in Behaviours())
				if (Live(m) && !m.started)
				{
					m.started = true;
					IEnumerator start = Send(m, "Start") as IEnumerator;
					if (start != null) m.StartCoroutine(start);
				}
			foreach (MonoBehaviour m in Behaviours()) if (Live(m) && m.started) Send(m, "Update");
			RunRoutines(false);
			foreach (MonoBehaviour m in Behaviours()) if (Live(m) && m.started) Send(m, "LateUpdate");
			RunRoutines(true);
			while (doomed.Count > 0)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) Kill(o);
			}
			Input.mouseButtonDown = false;
			Input.keyDown = KeyCode.None;
			_inFrame = false;
			if (_nextLevel != null)
			{
				string level = _nextLevel;
				_nextLevel = null;
				LoadLevel(level);
			}
		}

		/// <summary>Takes a GameObject and its children out of the scene: no messages, not found.</summary>
		public static void MakePrefab(GameObject g)
		{
			g.prefab = true;
			objects.Remove(g);
			foreach (Transform t in g.transform) MakePrefab(t.gameObject);
		}

		/// <summary>Destroys everything and sets time, input, screen and PlayerPrefs back.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform._parent == null) Kill(g);
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			loaded.Clear();
			_nextLevel = null;
			quit = false;
			Time.time = Time.fixedTime = Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.mousePosition = Vector3.zero;
			Input.mouseButton = Input.mouseButtonDown = false;
			Input.keyDown = KeyCode.None;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.resolutions = new Resolution[] { new Resolution { width = 1024, height = 768 } };
			PlayerPrefs.data = null;
		}

		internal static void LoadLevel(string name)
		{
			if (_inFrame)
			{
				_nextLevel = name;
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && !g.keep && g.transform._parent == null) Kill(g);
			Application.loadedLevelName = name;
			LoadAdditive(name);
		}

		internal static void LoadAdditive(string name)
		{
			loaded.Add(name);
			Action build;
			// A name with no builder is still recorded in loaded and builds nothing, while Unity
			// reports an error for a scene it cannot load.
			if (scenes.TryGetValue(name, out build)) Loading(build);
		}

		// Awake waits until the whole scene or copy is built, so fields are set when it runs.
		private static void Loading(Action build)
		{
			List<Component> outer = _sleeping;
			_sleeping = new List<Component>();
			try { build(); }
			finally
			{
				List<Component> built = _sleeping;
				_sleeping = outer;
				foreach (Component c in built) Wake(c);
			}
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.awoken || c.destroyed || c.owner.prefab || !c.owner.active) return;
			if (_sleeping != null) { _sleeping.Add(c); return; }
			m.awoken = true;
			Send(m, "Awake");
		}

		private static bool Live(MonoBehaviour m) { return !m.destroyed && m.awoken && m.enabled && m.owner.active; }

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				foreach (Component c in g.components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		private static object Send(MonoBehaviour m, string message)
		{
			string key = m.GetType().FullName + "." + message;
			MethodInfo method;
			if (!_messages.TryGetValue(key, out method))
				_messages[key] = method = m.GetType().GetMethod(message,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null) return null;
			try { return method.Invoke(m, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static void Resume(Coroutine c, bool atEnd)
		{
			c.frame = Time.frameCount;
			c.atEnd = atEnd;
			while (true)
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
				c.wait = c.routine.Current;
				Coroutine inner = c.wait as Coroutine;
				if (inner != null && inner.done) continue;
				WaitForSeconds seconds = c.wait as WaitForSeconds;
				if (seconds != null) c.until = Time.time + seconds.seconds;
				return;
			}
		}

		private static bool Ready(Coroutine c, bool atEnd)
		{
			if (c.wait is WaitForEndOfFrame) return atEnd && !(c.atEnd && c.frame == Time.frameCount);
			if (atEnd || c.frame == Time.frameCount) return false;
			if (c.wait is WaitForSeconds) return Time.time >= c.until;
			Coroutine inner = c.wait as Coroutine;
			return inner == null || inner.done;
		}

		// A coroutine stops with its object's destruction or deactivation.
		private static void RunRoutines(bool atEnd)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.owner.active) c.done = true;
				else if (Ready(c, atEnd)) Resume(c, atEnd);
			}
			routines.RemoveAll(c => c.done);
		}

		internal static GameObject Root(Object o)
		{
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			while (t._parent != null) t = t._parent;
			return t.gameObject;
		}

		// OnDestroy runs while the object is still alive; then it and its children are gone.
		internal static void Kill(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			if (g == null && o is Transform) g = ((Component)o).gameObject;
			if (g == null)
			{
				Component c = o as Component;
				if (c != null && c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
				o.destroyed = true;
				return;
			}
			foreach (Transform t in g.transform) Kill(t.gameObject);
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Send((MonoBehaviour)c, "OnDestroy");
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
			objects.Remove(g);
		}

		// A copy takes the children and component fields; references inside point at the copy.
		internal static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Loading(() =>
			{
				GameObject copy = Copy(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (Object o in map.Values) if (o is Component && !(o is Transform)) Remap((Component)o, map);
				foreach (Object o in map.Values) if (o is Component) Wake((Component)o);
			});
			return map[original];
		}

		private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			g.active = source.active;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			g.transform._parent = parent;
			if (parent != null) parent.children.Add(g.transform);
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					// The clone keeps every field of its source, private and non-serialized ones
					// too, while Unity's Instantiate carries over only serialized fields.
					Component n = c.Clone();
					n.owner = g;
					g.components.Add(n);
					map[c] = n;
				}
			foreach (Transform t in source.transform) Copy(t.gameObject, g.transform, map);
			return g;
		}

		private static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is System.Array)
					{
						System.Array a = (System.Array)((System.Array)v).Clone();
						for (int i = 0; i < a.Length; i++) a.SetValue(MapOne(a.GetValue(i), map), i);
						f.SetValue(c, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v) l.Add(MapOne(e, map));
						f.SetValue(c, l);
					}
					else f.SetValue(c, MapOne(v, map));
				}
		}

		private static object MapOne(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object, m;
			return o is object && map.TryGetValue(o, out m) ? m : v;
		}
	}
}
