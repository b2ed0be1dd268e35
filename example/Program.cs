using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in and steps frames, reading input lines from standard
/// input: wait SECONDS, key Escape, click X Y, click NAME, size WIDTH HEIGHT, show.
/// </summary>
public static class Program
{
	public const float FRAME = 1.0f / 30;

	public static void Main()
	{
		string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "demolition", "prefs.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(prefs));
		PlayerPrefs.path = prefs;
		Scenes.Register();
		Application.LoadLevel(Scenes.SPLASH);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0) Run(w, Console.Out);
		}
	}

	public static void Run(string[] w, TextWriter output)
	{
		switch (w[0])
		{
			case "wait":
				for (float t = 0; t < Number(w[1]) && !Engine.quit; t += FRAME) Engine.Step(FRAME);
				break;
			case "key":
				Input.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
				Engine.Step(FRAME);
				break;
			case "click":
				Click(w.Length > 2 ? new Vector3(Number(w[1]), Number(w[2]), 0) : ScreenPoint(w[1]));
				break;
			case "size":
				Screen.width = (int)Number(w[1]);
				Screen.height = (int)Number(w[2]);
				Screen.resolutions = new Resolution[] { new Resolution { width = Screen.width, height = Screen.height } };
				break;
			case "show":
				Show(output);
				break;
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// A tap: pressed for one frame, released in the next.
	static void Click(Vector3 point)
	{
		Input.mousePosition = point;
		Input.mouseButton = Input.mouseButtonDown = true;
		Engine.Step(FRAME);
		Input.mouseButton = false;
		Engine.Step(FRAME);
	}

	// Where the menu's camera sees the active object of that name on a layer in use.
	static Vector3 ScreenPoint(string name)
	{
		Camera camera = GameMenu.GetCamera() ?? Camera.main;
		foreach (GameObject go in Engine.Objects())
			if (go.active && go.name == name && go.layer != 31) return camera.WorldToScreenPoint(go.transform.position);
		return Vector3.zero;
	}

	/// <summary>Prints each active object with an enabled renderer, a TextMesh's text or a GUITexture.</summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("-- " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s, scene " + Application.loadedLevelName);
		foreach (GameObject go in Engine.Objects())
		{
			// Layer 31 is the one no camera draws.
			if (!go.active || go.layer == 31) continue;
			TextMesh text = go.GetComponent(typeof(TextMesh)) as TextMesh;
			GUITexture gui = go.GetComponent(typeof(GUITexture)) as GUITexture;
			if (text != null) output.WriteLine(go.name + ": " + text.text);
			else if (gui != null && gui.enabled && gui.texture) output.WriteLine(go.name + " [" + gui.texture.name + "]");
			else if (go.renderer && go.renderer.enabled) output.WriteLine(go.name + " at " + go.transform.position);
		}
	}
}
