/*
 * Drives the game's menus with clicks, the Escape key and screen sizes, and checks what shows
 * through GameTest.Find, which skips inactive objects and those on layer 31. The cases cover
 * pausing, the help panel, the timing of the result panel, leaving for the main menu, the portrait
 * layout and the achievement pop-up; SoundTests checks the sound objects and the music, and
 * TextExtensions reads a TextMesh's text.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void EscapePausesAndResumes()
	{
		PlayGame();
		Send("key", "Escape");
		Wait(1);
		Assert.True(Find("pause").active);
		Assert.Null(Find("box_hor"));
		Assert.True(GameMenu.IsWaiting());
		Send("key", "Escape");
		Wait(1.5f);
		Assert.Null(Find("pause"));
		Assert.True(Find("box_hor").active);
		Assert.False(GameMenu.IsWaiting());
	}

	[Fact]
	public void TheHelpPanelClosesByItsButtonOrEscape()
	{
		Application.LoadLevel(Scenes.GAME);
		// At 0.04 s only the loading text is up; by 0.5 s the help panel has replaced it and the
		// box is still hidden.
		Wait(0.04f);
		Assert.True(Find("loading_text").active);
		Wait(0.5f);
		Assert.True(Find("help").active);
		Assert.Null(Find("loading_text"));
		Assert.Null(Find("box_hor"));
		Send("click", "BUTTON_CLOSE");
		Wait(1);
		Assert.Null(Find("help"));
		Assert.True(Find("box_hor").active);

		All<LevelGame>()[0].NextLevel();
		Wait(0.5f);
		// On the next level, Escape closes the help panel just as BUTTON_CLOSE did.
		Send("key", "Escape");
		Wait(1);
		Assert.Null(Find("help"));
		Assert.True(Find("BUTTON_ON").active);
	}

	[Fact]
	public void TheResultComesAfterThreeSecondsOrADoubleClick()
	{
		PlayGame();
		Send("click", "BUTTON_ON");
		Wait(2);
		Assert.True(Find("continue_text").active);
		Assert.Null(Find("endLoose"));
		// With no zones activated, the continue text is up at 2 s and the lose panel by 4 s.
		Wait(2);
		Assert.True(Find("endLoose").active);
		Assert.Null(Find("end"));
		Assert.Equal("0/1", Find("green_zones").GetComponent(typeof(TextMesh)).ToText());
		Assert.Equal("0/1", Find("red_zones").GetComponent(typeof(TextMesh)).ToText());

		Send("click", "BUTTON_RESTART");
		Wait(1.5f);
		Send("click", "BUTTON_ON");
		Wait(1);
		// Two clicks at a point with no button act as a double click and bring up the lose panel
		// within 0.6 s.
		Send("click", "10", "10");
		Send("click", "10", "10");
		Wait(0.6f);
		Assert.True(Find("endLoose").active);
	}

	[Fact]
	public void TheMenuButtonGoesToTheMainMenu()
	{
		PlayGame();
		Send("key", "Escape");
		Wait(1);
		Send("click", "BUTTON_MENU");
		Wait(0.1f);
		Assert.Equal("01_main", Application.loadedLevelName);
		Assert.Empty(All<GameMenu>());
	}

	[Fact]
	public void APortraitScreenSwapsTheLayersAndWidensTheView()
	{
		GameMenu menu = PlayGame().menu;
		// A 600 by 1000 screen is portrait: the vertical box moves to layer 9 and its horizontal
		// twin to 31, where Find skips it.
		Send("size", "600", "1000");
		Wait(0.1f);
		Assert.Equal(9, menu.box_ver.layer);
		Assert.Equal(31, menu.box_hor.layer);
		Assert.Equal(8, menu.boxUp_ver.layer);
		Assert.Equal(31, menu.delay_hor.layer);
		// 0.36215582 rad is half of the 41.5 degree landscape view; dividing its tangent by the
		// 0.6 aspect and doubling the angle gives about 64.5 degrees, so the portrait view is 41.5
		// degrees wide.
		Assert.Equal(2 * Mathf.Atan(Mathf.Tan(0.36215582f) / 0.6f) * Mathf.Rad2Deg, menu.camera.fieldOfView, 3);
		Send("click", "BUTTON_PAUSE");
		Wait(1);
		Assert.True(Find("pause").active);

		Send("size", "1024", "768");
		Wait(0.1f);
		Assert.Equal(9, menu.box_hor.layer);
		Assert.Equal(31, menu.box_ver.layer);
		// Back in landscape, the layers swap back and the view returns to 41.5 degrees.
		Assert.Equal(41.5f, menu.camera.fieldOfView);
	}

	[Fact]
	public void ANewLocationAchievementPopsUpAtTheWin()
	{
		// Nineteen levels of location 0 are done, so winning the first finishes all twenty.
		for (int level = 1; level < CONST.LEVEL_COUNT; level++)
			PlayerPrefs.SetString("dm3d_hol_level_statistic_0_" + level, "1 1000 2 0 0 0 0 0 0 0 0");
		PlayGame();
		Assert.Null(Find("Achievement"));
		Send("click", "BUTTON_ON");
		All<ZoneClass>()[0].OnTriggerEnter(BeamClass.allBeams[0].collider);
		Wait(1);
		Assert.Equal("SilverSnowman", Find("achievement_text").GetComponent(typeof(TextMesh)).ToText());
		AchievementShow.Show(1, "Next one");
		// Three seconds later the second message has replaced the first, and after three more the
		// pop-up is gone.
		Wait(3);
		Assert.Equal("Next one", Find("achievement_text").GetComponent(typeof(TextMesh)).ToText());
		Wait(3);
		Assert.Null(Find("Achievement"));
	}
}

public class SoundTests : GameTest
{
	[Fact]
	public void SoundsPlayTheirClipAndGoWhenItEnds()
	{
		StartGame();
		Send("click", "BUTTON_CLOSE");
		GameObject box = Find("box_open");
		// The clip of the box-opening sound lasts 0.1 s, and 0.2 s later its object has been
		// destroyed.
		Assert.Equal(0.1f, box.audio.clip.length, 3);
		Assert.True(box.audio.isPlaying);
		Wait(0.2f);
		Assert.False(box);

		AudioSource music = Find("music").audio;
		Assert.Equal("Sounds/music_0", music.clip.name);
		Assert.True(music.loop);
		Wait(1);
		Assert.True(music.isPlaying);
		Send("click", "BUTTON_ON");
		Wait(1);
		// After the loss, the music object switches to the level_lose clip, which does not loop.
		Assert.Equal("Sounds/level_lose", music.clip.name);
		Assert.False(music.loop);
	}
}

static class TextExtensions
{
	/// <summary>
	/// Casts, so a component that is not a TextMesh throws InvalidCastException.
	/// </summary>
	public static string ToText(this Component c) { return ((TextMesh)c).text; }
}
