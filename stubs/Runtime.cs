// Stand-in for the Unity engine (not the engine): time, screen, input, scenes, files and
// ray casts, with state that the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public enum ScreenOrientation { LandscapeLeft }
	public enum PrimitiveType { Cube }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public static class Time
	{
		public static float deltaTime, time, fixedTime;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static Resolution[] resolutions = { new Resolution { width = 1024, height = 768 } };
	}

	/// <summary>The host sets the fields before a frame; a press lasts one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseButton, mouseButtonDown;
		public static KeyCode keyDown;

		/// <summary>
		/// Only button 0 ever reads as held or pressed in this stub, unlike Unity, which also
		/// reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static string dataPath = "";
		public static string streamingAssetsPath = "";
		public static string loadedLevelName = "";
		// The stand-in has no signed build to check.
		public static bool genuineCheckAvailable { get { return false; } }
		public static bool genuine { get { return true; } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Engine.LoadAdditive(name);
			return new AsyncOperation();
		}

		public static void Quit() { Engine.quit = true; }
	}

	public static class Resources
	{
		// A .txt loads as a TextAsset, a .wav as an AudioClip with its length from the header.
		public static Object Load(string path)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path);
			if (File.Exists(file + ".txt")) return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
			if (!File.Exists(file + ".wav")) return null;
			byte[] b = File.ReadAllBytes(file + ".wav");
			float bytesPerSecond = BitConverter.ToInt32(b, 28);
			return new AudioClip { name = path, length = BitConverter.ToInt32(b, 40) / bytesPerSecond };
		}

		/// <summary>
		/// Frees nothing in this stub, unlike Unity, which unloads assets that are no longer
		/// referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Reads a local file at once; a PNG gives a texture with its header's size.</summary>
	public class WWW : YieldInstruction
	{
		public string error;
		public Texture texture;

		public WWW(string url)
		{
			try
			{
				byte[] b = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
				texture = new Texture { name = url, width = BigEndian(b, 16), height = BigEndian(b, 20) };
			}
			catch (Exception e) { error = e.Message; }
		}

		private static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
	}

	/// <summary>Kept in the file at path, one "key=value" a line, so it lasts between runs.</summary>
	public static class PlayerPrefs
	{
		public static string path;
		internal static Dictionary<string, string> data;

		private static Dictionary<string, string> Data()
		{
			if (data != null) return data;
			data = new Dictionary<string, string>();
			if (path != null && File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int i = line.IndexOf('=');
					if (i > 0) data[line.Substring(0, i)] = line.Substring(i + 1);
				}
			return data;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Data().TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Data()[key] = value;
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in data) lines.Add(kv.Key + "=" + kv.Value);
			// Every set rewrites the file at once, unlike Unity, which writes PlayerPrefs to disk
			// on Save or when the application quits.
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
	}

	/// <summary>Ray casts against the boxes of active BoxColliders, set by position and scale.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (GameObject g in Engine.objects)
			{
				BoxCollider box = g.GetComponent(typeof(BoxCollider)) as BoxCollider;
				if (!g.active || box == null || !box.enabled || (layerMask & 1 << g.layer) == 0) continue;
				Vector3 c = g.transform.position, half = Vector3.Scale(box.size, g.transform.lossyScale) * 0.5f;
				// Starting near at 0 lets a ray that begins inside a box hit it at distance 0,
				// unlike Unity, which skips colliders holding the ray's origin; the boxes here
				// also ignore rotation, unlike Unity.
				float near = 0, far = distance;
				if (!Slab(ray.origin.x, ray.direction.x, c.x, half.x, ref near, ref far)
					|| !Slab(ray.origin.y, ray.direction.y, c.y, half.y, ref near, ref far)
					|| !Slab(ray.origin.z, ray.direction.z, c.z, half.z, ref near, ref far)
					|| near >= hit.distance) continue;
				hit = new RaycastHit { transform = g.transform, collider = box, distance = near, point = ray.origin + ray.direction * near };
			}
			return hit.transform != null;
		}

		private static bool Slab(float origin, float direction, float center, float half, ref float near, ref float far)
		{
			half = Math.Abs(half);
			if (Math.Abs(direction) < 1e-9f) return Math.Abs(origin - center) <= half;
			float a = (center - half - origin) / direction, b = (center + half - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}
	}
}
