/*
 * Builds the game's two scenes in code and registers them by name, so that loading a scene runs
 * its builder. Register must run before the first load, because it sets Application.dataPath,
 * which BuildGame reads the level file from. Small helpers make an object with a name, a parent, a
 * local position, a layer and components, and these helpers also make prefabs and numbered
 * materials. The builders then wire the new objects into the fields of the splash loader,
 * LevelGame, GameMenu and the achievement popup. BuildGame calls BuildMenu so that LevelGame holds
 * the menu it builds.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The host's part of the engine: the scenes built in code, as the engine would load them.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These are the keys in Engine.scenes. Program loads SPLASH first, and BuildSplash points the
	/// loader at GAME.
	/// </summary>
	public const string SPLASH = "00_splash", GAME = "02_game";

	/// <summary>src/, which plays the part of the Assets folder.</summary>
	public static string DataPath([CallerFilePath] string here = "")
	{
		// CallerFilePath fills here with this source file's path at compile time, so the result is
		// the src folder beside this file's folder, and for example/Scenes.cs that is the sibling
		// src.
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "src"));
	}

	/// <summary>
	/// Must run before Application.LoadLevel, because loading looks up the builders stored here and
	/// BuildGame reads from dataPath.
	/// </summary>
	public static void Register()
	{
		Application.dataPath = DataPath();
		// This is derived from dataPath, so the line above has to come first.
		Application.streamingAssetsPath = Path.Combine(Application.dataPath, "StreamingAssets");
		// The builders are stored as delegates and are not run here; each one builds its scene
		// when that name is loaded.
		Engine.scenes[SPLASH] = BuildSplash;
		Engine.scenes[GAME] = BuildGame;
	}

	/// <summary>
	/// Adds the listed components in the order given. x and y are local to parent, or world
	/// coordinates when parent is null, and z always starts at 0.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, int layer, params Type[] components)
	{
		GameObject go = new GameObject(name) { layer = layer };
		// The parent is set before localPosition so that the position is taken relative to it.
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Button(string name, Transform panel, float x, float y)
	{
		// A button takes its panel's layer and gets a Renderer and a BoxCollider. Its name is what
		// Program's "click NAME" looks for.
		GameObject go = Obj(name, panel, x, y, panel.gameObject.layer, typeof(Renderer), typeof(BoxCollider));
		go.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
		return go;
	}

	static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		// Reads parent.gameObject.layer, so parent must not be null. The text also gets a
		// Renderer.
		TextMesh mesh = Obj(name, parent, x, y, parent.gameObject.layer, typeof(TextMesh), typeof(Renderer)).GetComponent(typeof(TextMesh)) as TextMesh;
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// A panel sits at its parent's origin on the given layer, with one Animation clip added for
	/// each name.
	/// </summary>
	static GameObject Panel(string name, Transform parent, int layer, params string[] clips)
	{
		GameObject go = Obj(name, parent, 0, 0, layer, typeof(Animation));
		foreach (string clip in clips) go.animation.AddClip(clip, 0.5f);
		return go;
	}

	/// <summary>
	/// The object is built at the world origin on layer 0 with no parent, and only then registered
	/// through Engine.MakePrefab.
	/// </summary>
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Obj(name, null, 0, 0, 0, components);
		Engine.MakePrefab(go);
		return go;
	}

	static Material[] Materials(string name, int count)
	{
		Material[] m = new Material[count];
		// Names run from name_0 to name_(count-1), so Materials("zone", 2) gives zone_0 and
		// zone_1.
		for (int i = 0; i < count; i++) m[i] = new Material { name = name + "_" + i };
		return m;
	}

	static void BuildSplash()
	{
		// The splash object carries the loader, which is sent on to GAME and given the logo, dirt,
		// text and textures built below.
		AndroidLoader loader = Obj("splash", null, 0, 0, 0, typeof(GUITexture), typeof(AndroidLoader)).GetComponent(typeof(AndroidLoader)) as AndroidLoader;
		loader.sceneName = GAME;
		loader.logo = Obj("logo", null, 0, 0, 0, typeof(GUITexture));
		// The inset starts at minus half of the 256 by 128 size, which centres the logo on its
		// position.
		loader.logo.guiTexture.pixelInset = new Rect(-128, -64, 256, 128);
		loader.logo.guiTexture.texture = new Texture { name = "logo", width = 256, height = 128 };
		loader.dirt = Obj("dirt", null, 0, 0, 0, typeof(GUITexture));
		// The loading text is a child of the splash object, 0.4 below it.
		loader.text = Text("text", loader.transform, 0, -0.4f, "Loading").gameObject;
		loader._splashTextures = new Texture[3];
		for (int i = 0; i < 3; i++) loader._splashTextures[i] = new Texture { name = "splash_" + i, width = 1024, height = 768 };
	}

	static void BuildGame()
	{
		// Tagged MainCamera so that Camera.main finds it. Program.ScreenPoint falls back to this
		// camera when GameMenu.GetCamera() returns null.
		GameObject mainCamera = Obj("Main Camera", null, 0, 4, 0, typeof(Camera));
		mainCamera.tag = "MainCamera";
		Obj("RotateScreen4", null, 0, 0, 0, typeof(RotateScreen4));

		LevelGame level = Obj("Level", null, 0, 0, 0, typeof(LevelGame)).GetComponent(typeof(LevelGame)) as LevelGame;
		level.menu = BuildMenu();
		level.allLevels = Prefab("AllLevels", typeof(AllLevels)).GetComponent(typeof(AllLevels)) as AllLevels;
		// The one shipped level fills every slot.
		TextAsset text = new TextAsset { name = "level", text = File.ReadAllText(Path.Combine(Application.dataPath, "Levels", "level.txt")) };
		// 3 locations times 20 levels gives 60 slots, all holding the same asset, so
		// AllLevels.GetLevel answers for any location from 0 to 2 and any level from 0 to 19.
		level.allLevels.levels = new TextAsset[CONST.LOCATION_COUNT * CONST.LEVEL_COUNT];
		for (int i = 0; i < level.allLevels.levels.Length; i++) level.allLevels.levels[i] = text;

		level.bombPrefabs = new BombClass[3];
		level.bombFxPrefabs = new GameObject[3];
		// Index i is the BOMB_TYPE value, so NORMAL gets a delay of 0, DOUBLE 0.5 and VACUUM 1.0
		// seconds.
		for (int i = 0; i < 3; i++)
		{
			GameObject bomb = Obj("bomb_" + i, null, 0, 0, 0, typeof(Renderer), typeof(BombClass));
			level.bombPrefabs[i] = bomb.GetComponent(typeof(BombClass)) as BombClass;
			level.bombPrefabs[i].type = (BOMB_TYPE)i;
			level.bombPrefabs[i].delay = 0.5f * i;
			// The bomb is made a prefab only after its type and delay are set.
			Engine.MakePrefab(bomb);
			// One effect prefab per type, in the same order, which BombClass gets back through
			// LevelGame.GetBombFxPrefabs(type).
			level.bombFxPrefabs[i] = Prefab("fx_" + i, typeof(Renderer));
		}
		level.aeroBomb = new SuperBomb[2];
		for (int i = 0; i < 2; i++) level.aeroBomb[i] = Prefab("aerobomb_" + i, typeof(Renderer), typeof(SuperBomb)).GetComponent(typeof(SuperBomb)) as SuperBomb;

		GameObject zone = Prefab("zone", typeof(BoxCollider), typeof(ZoneClass));
		// The circle is a child of the zone and is also made a prefab. The zone's ZoneClass keeps
		// the circle's renderer.
		GameObject circle = Obj("circle", zone.transform, 0, 0, 0, typeof(Renderer), typeof(ToZero));
		Engine.MakePrefab(circle);
		(zone.GetComponent(typeof(ZoneClass)) as ZoneClass).circleRenderer = circle.renderer;
		level.zoneObjectPrefab = zone;
		level.zoneMaterials = Materials("zone", 2);
		level.pilePrefab = Prefab("pile", typeof(Renderer), typeof(BoxCollider));

		level.allObjectsPrefab = Prefab("AllObjects", typeof(AllObjects)).GetComponent(typeof(AllObjects)) as AllObjects;
		// Each of these arrays gets a single prefab: one zone object and one decor item.
		level.allObjectsPrefab.zoneObjectPrefabs = new GameObject[] { Prefab("house", typeof(Renderer), typeof(BoxCollider)) };
		level.allObjectsPrefab.decorPrefabs = new GameObject[] { Prefab("tree", typeof(Renderer), typeof(LookAtCamera)) };
		level.deepMine = Prefab("deep_mine", typeof(Renderer), typeof(BoxCollider), typeof(DeepMineClass));
		// The mark is a child of the deep mine and carries a LookAtRotate.
		GameObject mark = Obj("mine_mark", level.deepMine.transform, 0, 0, 0, typeof(Renderer), typeof(LookAtRotate));
		Engine.MakePrefab(mark);

		// Three sets of two materials each, named beam_0_0 through beam_2_1.
		level.beamMaterials = Materials("beam_0", 2);
		level.beamDMaterials = Materials("beam_1", 2);
		level.beamHMaterials = Materials("beam_2", 2);
		level.beamPhysicMaterials = new PhysicMaterial[] { new PhysicMaterial { name = "wood" }, new PhysicMaterial { name = "stone" } };

		GameObject popup = Obj("Achievement", null, 0, 0, 0, typeof(Renderer), typeof(AchievementShow));
		AchievementShow show = popup.GetComponent(typeof(AchievementShow)) as AchievementShow;
		// The icon sits 0.2 to the left of the popup's centre, where the text is placed.
		show.icon = Obj("icon", popup.transform, -0.2f, 0, 0, typeof(Renderer));
		show.text = Text("achievement_text", popup.transform, 0, 0, "");
	}

	// The menu's camera with every panel, text and clip that GameMenu touches; each button is a
	// child of its panel.
	static GameMenu BuildMenu()
	{
		// The menu camera stands at y 100 with a field of view of 41.5.
		GameObject cam = Obj("Menu Camera", null, 0, 100, 0, typeof(Camera));
		cam.camera.fieldOfView = 41.5f;
		Transform t = cam.transform;
		// GameMenu lives on the camera itself, so t is the root that every top-level panel hangs
		// from.
		GameMenu menu = cam.AddComponent(typeof(GameMenu)) as GameMenu;

		// Most pieces come as a _hor and a _ver copy. Layers 8 to 11 split the panels into groups.
		menu.box_hor = Panel("box_hor", t, 9, "menu_game_2", "menu_game_3");
		menu.box_ver = Panel("box_ver", t, 9, "menu_game_2", "menu_game_3");
		// Each boxUp panel is a child of its box and uses layer 8 rather than 9.
		menu.boxUp_hor = Panel("boxUp_hor", menu.box_hor.transform, 8);
		menu.boxUp_ver = Panel("boxUp_ver", menu.box_ver.transform, 8);
		menu.delay_hor = Panel("delay_hor", t, 9, "menu_game_3");
		menu.delay_ver = Panel("delay_ver", t, 9, "menu_game_3");
		menu.bombCount_hor = new TextMesh[4];
		menu.bombCount_ver = new TextMesh[4];
		// Four counters per box, at x -0.6, -0.4, -0.2 and 0. BombClass sends three type counts
		// and a fixed 0.
		for (int i = 0; i < 4; i++)
		{
			menu.bombCount_hor[i] = Text("bomb_count_" + i, menu.box_hor.transform, -0.6f + 0.2f * i, -0.5f, "0");
			menu.bombCount_ver[i] = Text("bomb_count_" + i, menu.box_ver.transform, -0.6f + 0.2f * i, -0.5f, "0");
		}
		// Both copies share a button name. Program's "click NAME" takes the first active match
		// that is not on layer 31, so which copy it hits depends on which one is active.
		foreach (GameObject box in new GameObject[] { menu.box_hor, menu.box_ver }) Button("BUTTON_OFF", box.transform, 0.4f, -0.5f);
		foreach (GameObject up in new GameObject[] { menu.boxUp_hor, menu.boxUp_ver })
		{
			Button("BUTTON_PAUSE", up.transform, 0.7f, 0.5f);
			Button("BUTTON_ON", up.transform, 0.6f, -0.5f);
		}
		menu.rule_hor = Panel("rule_hor", menu.delay_hor.transform, 9, "game_rule");
		menu.rule_ver = Panel("rule_ver", menu.delay_ver.transform, 9, "game_rule");
		// The air-strike button is made once, on the horizontal upper box only.
		menu.aerobombButton = Button("BUTTON_AEROBOMB", menu.boxUp_hor.transform, -0.3f, -0.5f);

		menu.pause = Panel("pause", t, 10, "menu_game_1");
		Button("BUTTON_RESUME", menu.pause.transform, 0, 0.2f);
		Button("BUTTON_MENU", menu.pause.transform, 0, -0.2f);

		// Two loading panels, the horizontal one first, each with its own "Loading..." text.
		menu.loading = new GameObject[] { Panel("loading_hor", t, 9), Panel("loading_ver", t, 9) };
		foreach (GameObject loading in menu.loading) Text("loading_text", loading.transform, 0, 0, "Loading...");

		menu.help = Panel("help", t, 10, "menu_game_1");
		string[] conditions = { "help_red", "help_green", "help_height", "help_destroy_all" };
		menu.buttonHelp = new MeshFilter[conditions.Length];
		// The help entries step down from y 0.4 by 0.2: 0.4, 0.2, 0 and -0.2, all on layer 10.
		for (int i = 0; i < conditions.Length; i++)
			menu.buttonHelp[i] = Obj(conditions[i], menu.help.transform, 0, 0.4f - 0.2f * i, 10, typeof(MeshFilter), typeof(Renderer)).GetComponent(typeof(MeshFilter)) as MeshFilter;
		Button("BUTTON_CLOSE", menu.help.transform, 0.6f, 0.5f);
		menu.continueText = Text("continue_text", t, 0, -0.6f, "Tap twice to continue").gameObject;
		// continue_text gets its own named material and a DoubleText component.
		menu.continueText.renderer.sharedMaterial = new Material { name = "continue_text" };
		menu.continueText.AddComponent(typeof(DoubleText));

		menu.end = Panel("end", t, 11, "menu_game_1");
		menu.stars = new Renderer[3];
		// The stars sit at x -0.2, 0 and 0.2 along y 0.4 on the end panel.
		for (int i = 0; i < 3; i++) menu.stars[i] = Obj("star_" + i, menu.end.transform, -0.2f + 0.2f * i, 0.4f, 11, typeof(Renderer)).renderer;
		menu.scores = new TextMesh[] { Text("score", menu.end.transform, 0, 0.2f, ""), Text("high_score", menu.end.transform, 0, 0.1f, "") };
		menu.twitter = Obj("twitter", menu.end.transform, -0.6f, -0.5f, 11, typeof(MeshFilter)).GetComponent(typeof(MeshFilter)) as MeshFilter;
		menu.facebook = Obj("facebook", menu.end.transform, -0.4f, -0.5f, 11, typeof(MeshFilter)).GetComponent(typeof(MeshFilter)) as MeshFilter;
		menu.twitterMeshes = new Mesh[] { new Mesh(), new Mesh() };
		menu.facebookMeshes = new Mesh[] { new Mesh(), new Mesh() };

		menu.endLoose = Panel("endLoose", t, 11, "loose_1");
		// Green then red zone texts, with one symbol renderer for each at the same heights, 0.2
		// and 0.1.
		menu.boxText = new TextMesh[] { Text("green_zones", menu.endLoose.transform, 0, 0.2f, ""), Text("red_zones", menu.endLoose.transform, 0, 0.1f, "") };
		menu.symbols = new Renderer[2];
		for (int i = 0; i < 2; i++) menu.symbols[i] = Obj("symbol_" + i, menu.endLoose.transform, -0.2f, 0.2f - 0.1f * i, 11, typeof(Renderer)).renderer;
		menu.symbolMaterials = Materials("symbol", 2);
		// Both end panels get restart and menu buttons. At the same spot, end gets BUTTON_NEXT and
		// endLoose gets BUTTON_SKIP.
		foreach (GameObject panel in new GameObject[] { menu.end, menu.endLoose })
		{
			Button("BUTTON_RESTART", panel.transform, -0.3f, -0.2f);
			Button(panel == menu.end ? "BUTTON_NEXT" : "BUTTON_SKIP", panel.transform, 0.3f, -0.2f);
			Button("BUTTON_MENU", panel.transform, 0, -0.2f);
		}
		// skip_text is made before the loop below so that it too moves to z 2. The loop visits
		// only the camera's direct children, so nested items keep their local z of 0 and move with
		// their panel.
		menu.SkipText = Text("skip_text", t, 0.3f, -0.3f, "Skip").gameObject;
		// Everything the menu shows stands 2 in front of its camera.
		foreach (Transform child in t) child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, 2);
		return menu;
	}
}
