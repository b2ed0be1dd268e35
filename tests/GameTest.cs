using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, fresh PlayerPrefs and nothing bought, with the
/// example's scenes registered, and drives frames and input as the example does.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.path = Path.GetTempFileName();
		DM3D_Purchase.ClearForTest();
		Scenes.Register();
	}

	public void Dispose() { Engine.Reset(); }

	protected static void Send(params string[] words) { Program.Run(words, TextWriter.Null); }
	protected static void Wait(float seconds) { Send("wait", seconds.ToString(CultureInfo.InvariantCulture)); }

	protected static GameObject Find(string name)
	{
		return Engine.Objects().FirstOrDefault(g => g.name == name && g.active && g.layer != 31);
	}

	protected static T[] All<T>() where T : UnityEngine.Object { return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T)); }
	protected static GameMenu Menu { get { return All<GameMenu>()[0]; } }

	/// <summary>Loads the game scene, level text in slot 0 if given, until the help panel is up.</summary>
	protected static LevelGame StartGame(string text = null)
	{
		Application.LoadLevel(Scenes.GAME);
		LevelGame level = All<LevelGame>()[0];
		if (text != null) level.allLevels.levels[0] = new TextAsset { text = text };
		Wait(0.5f);
		return level;
	}

	/// <summary>Closes the help panel so the box is up.</summary>
	protected static LevelGame PlayGame(string text = null)
	{
		LevelGame level = StartGame(text);
		Send("click", "BUTTON_CLOSE");
		Wait(1);
		return level;
	}
}
