/*
 * Runs the splash scene on a copy of the data folder with one image missing and the streaming
 * assets named by a file URL, stepping time to check each image's fade, the tap that skips ahead,
 * the final logo and the load of the game scene. SmallBehavioursFollowTheirCode then checks small
 * behaviours in a played level: the tree facing the camera, the turning mine mark, the ground
 * circles and the continue text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
	[Fact]
	public void SplashFadesEachImageSkipsAMissingOneAndLoadsTheGame()
	{
		// 01.png is missing from this copy of the data folder. The streaming assets sit apart
		// and are named by a URL, as inside an Android archive.
		string data = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(data, "assets"));
		Directory.CreateDirectory(Path.Combine(data, "Levels"));
		foreach (string file in new[] { "00.png", "02.png" })
			File.Copy(Path.Combine(Application.streamingAssetsPath, file), Path.Combine(data, "assets", file));
		File.Copy(Path.Combine(Application.dataPath, "Levels/level.txt"), Path.Combine(data, "Levels/level.txt"));
		Application.dataPath = data;
		Application.streamingAssetsPath = "file://" + Path.Combine(data, "assets");
		Application.LoadLevel(Scenes.SPLASH);
		GUITexture splash = Find("splash").guiTexture;

		// At 0.6 s the first image is fading in, with alpha between 0.1 and 0.4, and by 1.6 s it
		// holds at 0.5.
		Wait(0.6f);
		Assert.EndsWith("00.png", splash.texture.name);
		Assert.Equal(48, splash.texture.height);
		Assert.InRange(splash.color.a, 0.1f, 0.4f);
		Assert.Null(Find("text"));
		Wait(1);
		Assert.Equal(0.5f, splash.color.a);

		// A tap in the display phase jumps to the fade-out.
		Send("click", "10", "10");
		Wait(1.1f);
		// The missing 01.png is passed over, so 02.png follows.
		Assert.EndsWith("02.png", splash.texture.name);
		Wait(4);
		Assert.Equal("splash_2", splash.texture.name);
		Assert.True(Find("logo").active);
		// After the last image, the splash_2 texture and the logo show, and the game scene loads
		// only 1.5 s later.
		Assert.DoesNotContain(Scenes.GAME, Engine.loaded);

		Wait(1.5f);
		Assert.Contains(Scenes.GAME, Engine.loaded);
		Assert.Null(Find("splash"));
		Assert.Null(Find("logo"));
		Assert.Null(Find("dirt"));
		Assert.Equal(4, BeamClass.allBeams.Count);
	}

	[Fact]
	public void SmallBehavioursFollowTheirCode()
	{
		PlayGame();
		Transform camera = Camera.main.transform;
		Transform tree = Find("tree(Clone)").transform;
		Vector3 toCamera = (camera.position - tree.position).normalized, forward = tree.rotation * new Vector3(0, 0, 1);
		// The tree turns about the vertical axis to face the camera, so only the x and z of its
		// forward vector are compared.
		Assert.Equal(toCamera.x, forward.x, 3);
		Assert.Equal(toCamera.z, forward.z, 3);

		Transform mark = Find("mine_mark").transform;
		Assert.Equal(-0.5f, mark.localPosition.y, 4);
		Assert.Equal(Mathf.Sqrt(2) * 0.3f, mark.localScale.x, 4);
		// The mark turns backwards at 36 degrees a second, one full turn every 10 s of fixed time.
		Assert.Equal(Mathf.Repeat(-Time.fixedTime * 0.1f, 1) * 360, mark.localRotation.eulerAngles.y, 2);

		foreach (GameObject circle in Engine.Objects())
			if (circle.name == "circle") Assert.Equal(0.01f, circle.transform.position.y, 4);

		Send("click", "BUTTON_ON");
		Wait(1.5f);
		GameObject text = Find("continue_text");
		Assert.True(text.active);
		Assert.Equal(1, text.renderer.material.color.r);
		Assert.Equal(0, text.renderer.material.color.g);
		float a = text.renderer.material.color.a;
		Assert.InRange(a, 0, 1);
		Assert.NotEqual(1, a);
	}
}
