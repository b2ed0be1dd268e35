/*
 * Runs one level. StartLevel parses the level text, builds beams, zones, piles and decor as
 * children, loads environment scenes and sets up the menu. ExplodeLevel or ExplodeAeroBombLevel
 * set the static destruction flags. After that, Update counts down each frame until the timer
 * expires or the physics settles. EndLevel then scores the result, reports it to the menu and to
 * PlayerProgressDM3D, and destroys sounds. Static helpers read the inspector arrays through _this,
 * so they need a live instance.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[System.Serializable]
public class LevelGame : LevelBase
{
	public GameMenu menu;
	public AllLevels allLevels;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy. GetBombPrefabs, GetBombFxPrefabs and the material
	/// getters read through it.
	/// </summary>
	private static LevelGame _this;

	[HideInInspector]
	public HeightPlaneShow[] heightPlanes;
	private SuperBomb _aeroBomb;
	private static int[] _tryCount;

	/// <summary>
	/// Static, so IsDestruction and IsAeroBomb answer without an instance. Both are reset in Awake
	/// and again in CreateObjects.
	/// </summary>
	private static bool _isDestruction;
	private static bool _isAeroBomb;

	private BeamClass currentBeam;
	/// <summary>
	/// -1 stands for no bomb type. CreateObjects resets it to this value.
	/// </summary>
	private BOMB_TYPE lastBombType = (BOMB_TYPE)(-1);

	public BombClass[] bombPrefabs;
	public SuperBomb[] aeroBomb;
	[HideInInspector]
	public BombPositionClass[] bombPositionPrefabs;
	public GameObject[] bombFxPrefabs;
	[HideInInspector]
	public GameObject[] bombFxPrefabs3G;
	[HideInInspector]
	public GameObject zoneObjectPrefab;
	public Material[] zoneMaterials;
	[HideInInspector]
	public ParticleEmitter[] fxes;

	[HideInInspector]
	public GameObject pilePrefab;
	[HideInInspector]
	public GameObject triangleEndPrefab;

    public AllObjects allObjectsPrefab;
    public GameObject deepMine;

    public Material[] beamMaterials;
    public Material[] beamDMaterials;
    public Material[] beamHMaterials;

    public Material[] beamTransparentMaterials;
    public Material[] beamDTransparentMaterials;
    public Material[] beamHTransparentMaterials;
    
    public PhysicMaterial[] beamPhysicMaterials;

	/// <summary>
	/// Incremented by IsLevelEnd only on calls where no bomb is unexploded and all beams sleep.
	/// Reset in CreateObjects.
	/// </summary>
	private int levelEndCorrection = 0;
	/// <summary>
	/// Countdown used only while destruction runs. PositiveInfinity marks a level that EndLevel has
	/// already judged.
	/// </summary>
	private float _levelTime = 0.0f;

    /// <summary>
    /// Empties the static registries that outlive a level. Both Awake and OnDestroy call it, so a
    /// scene starts and ends without stale entries.
    /// </summary>
    private void CleanAll()
	{
		BeamClass.allBeams.Clear();
		BombClass.allBombs.Clear();
		ZoneClass.Reset();
        DeepMineClass.Reset();
	}

	public override void Awake ()
	{
		_this = this;
		_isDestruction = false;
        _isAeroBomb = false;

		CleanAll();
	}

	public override void OnDestroy()
	{
		CleanAll();
		_this = null;
	}

	public override void Start ()
	{
        Clear();
        StartCoroutine(StartLevel());	
    }
	
	public override void Clear()
	{
		// Beams are removed through their own Remove method, and any other child object is
		// destroyed.
		foreach (Transform t in transform)
		{
            BeamClass beam = t.GetComponent(typeof(BeamClass)) as BeamClass;
			if (beam)
			{
				beam.Remove();
			}
			else
			{
				DestroyObject(t.gameObject);
            }
		}
	}

	public override IEnumerator LoadEnvironment (string id)
	{
		// Old environment objects go immediately, so the additive loads below do not stack on
		// them.
		GameObject[] env = GameObject.FindGameObjectsWithTag("environment");
		for (int i = 0; i < env.Length; ++i) DestroyImmediate(env[i]);

		// Two scenes are loaded. The first is named from the id's first two characters. The second
		// uses the first and third characters with a 0 between them, so "abc" loads
		// environment_ab, then environment_a0c. The id needs at least three characters.
		yield return Application.LoadLevelAdditiveAsync("environment_" + id[0] + id[1]);
		yield return Application.LoadLevelAdditiveAsync("environment_" + id[0] + "0" + id[2]);
	}
	
	public override IEnumerator StartLevel()
	{
		// Steps run in this order. Bombs are removed and a frame passes before the level text is
		// parsed. Bomb counts come from the parsed parameters. Objects are built before the
		// environment loads. The menu gets its conditions only once the zones exist.
		menu.StartLoadLevel();
        BombClass.RemoveAll();
        yield return new WaitForEndOfFrame();

		FromString(allLevels.GetLevel(PlayerProgressDM3D.GetCurrentLocation(), PlayerProgressDM3D.GetCurrentLevel()).text);
        BombClass.SetCount(BOMB_TYPE.NORMAL, bombCountParameter.greenCount);
        BombClass.SetCount(BOMB_TYPE.DOUBLE, bombCountParameter.redCount);
        BombClass.SetCount(BOMB_TYPE.VACUUM, bombCountParameter.yellowCount);

        BombPositionClass.RemoveAll();
        CreateObjects();

        // Indexed by location * LEVEL_COUNT + level. An entry may hold several comma-separated
        // IDs, and one is picked at random.
        string[] id = CONST.environmentID[PlayerProgressDM3D.GetCurrentLocation() * CONST.LEVEL_COUNT + PlayerProgressDM3D.GetCurrentLevel()].Split(',');
		
		yield return StartCoroutine(LoadEnvironment(id[UnityEngine.Random.Range(0, id.Length)]));

		menu.SetupConditions(ZoneClass.GetActivatedCount().redCount > 0, requiredGreenZoneCount, heightParameter > 0, bombCountParameter.destroyAll);
		menu.EndLoadLevel(cameraStartPosition);
		yield return null;
	}

    public override void ExplodeLevel(){
        _isDestruction = true;
        _isAeroBomb = false;

        BeamClass.UnfreezeAll();
        BeamClass.PreCutAll();
        BombClass.StartExplosion();

        // Caps the explosion. If the physics has not settled within maxLevelTime seconds, Update
        // ends the level anyway.
        _levelTime = CONST.maxLevelTime;
        BombPositionClass.RemoveAll();
    }

    /// <summary>
    /// Returns an empty enumerator, so as a coroutine it finishes at once. In this mode Update
    /// never checks IsLevelEnd, so the level ends only when the aeroBombFallTime + 2 second timer
    /// runs out.
    /// </summary>
    public override IEnumerator ExplodeAeroBombLevel() {
        _isDestruction = true;
        _isAeroBomb = true;

        BeamClass.UnfreezeAll();
        BeamClass.PreCutAll();

        // The level with overall index 9 always gets the second air-bomb prefab. Every other level
        // picks one at random.
        if (PlayerProgressDM3D.GetCurrentLocation() * CONST.LEVEL_COUNT + PlayerProgressDM3D.GetCurrentLevel() != 9) _aeroBomb = (SuperBomb)Instantiate(aeroBomb[UnityEngine.Random.Range(0, aeroBomb.Length)]);
        else _aeroBomb = (SuperBomb)Instantiate(aeroBomb[1]);
        _aeroBomb._Clear = Clear;
        
        _levelTime = CONST.aeroBombFallTime + 2;

        menu.SetTarget(null);
        BombPositionClass.RemoveAll();
        BombClass.RemoveAll();

        return new object[0].GetEnumerator();
    }

    public static bool IsDestruction(){
        return _isDestruction;
    }
    
	public static bool IsAeroBomb()
	{
		return _isAeroBomb;
	}

	/// <summary>
	/// Rebuilds objects and restores bombs without reparsing the level text or reloading the
	/// environment.
	/// </summary>
	public override void RetryLevel()
	{
		CreateObjects();
		BombClass.RestoreAll();
	}

	public override void ToMainMenu()
	{
		menu.ClickButton(IN_GAME_BUTTON_ACTION.MAIN_MENU);
	}

	public override void NextLevel()
	{
		// On a location's last level, control returns to the main menu with level select open
		// instead of advancing.
		if (PlayerProgressDM3D.GetCurrentLevel() == CONST.LEVEL_COUNT - 1)
		{
            MainMenu.openLevelSelect = true;
			ToMainMenu();
		}
		else
        {
            PlayerProgressDM3D.SetCurrentLevel(PlayerProgressDM3D.GetCurrentLevel() + 1);
			StartCoroutine(StartLevel());
        }
    }

	public override void SkipLevel()
	{
		if (PlayerProgressDM3D.GetCurrentLevel() == CONST.LEVEL_COUNT - 1)
		{
            MainMenu.openLevelSelect = true;
			ToMainMenu();
		}
		else
		if (PlayerProgressDM3D.GetSkipCount() != 0)
		{
			PlayerProgressDM3D.EndLevel(new LevelStatistic(STAR_COUNT.SKIP, 0, 0, new int[2], new int[3], new int[3]));
			NextLevel();
		}
	}

	public override void EndLevel()
	{
        EndLevel(false, null);
    }

    public override void EndLevel(bool isFail, Transform target)
    {
        // The scene is frozen before judging. An air-bomb run always takes the win branch,
        // whatever the conditions say.
        if (target != null) menu.SetTarget(target);

        BombClass.StopExplosion();
        BeamClass.FreezeAll();

        // Infinity stops Update from calling EndLevel again.
        _levelTime = float.PositiveInfinity;

        //check if level is complete
        int[] bombCountSummary = new int[3];
        foreach (BombClass bomb in BombClass.allBombs)
        {
            // Counts the bombs still listed, per type, with type values 0 to 2 as the index.
            bombCountSummary[(int)bomb.type]++;
        }

        AcivatedStruct zones = ZoneClass.GetActivatedCount();

        bool greenZoneIsComlete = zones.greenActivatedCount >= requiredGreenZoneCount;
        bool redZoneIsComlete = zones.redActivatedCount <= 0;
        // Without a height limit the check passes. Otherwise the measured height must not exceed
        // the limit.
        bool heightIsComlete = !(heightParameter > 0) || HeightPlaneClass.GetValue() <= heightParameter;
        // Passes when destroyAll is off, or when the number of bombs still listed equals the
        // number given at start.
        bool bombIsComlete = !bombCountParameter.destroyAll || bombCountParameter.greenCount + bombCountParameter.redCount + bombCountParameter.yellowCount - bombCountSummary[0] - bombCountSummary[1] - bombCountSummary[2] == 0;

        if (_isAeroBomb || !(isFail || !heightIsComlete || !greenZoneIsComlete || !redZoneIsComlete || !bombIsComlete))
        {
            int score = 0;
            STAR_COUNT starCount = STAR_COUNT.ONE;
            int preStar = -1;
			// Achievement states are captured before and after PlayerProgressDM3D.EndLevel. The
			// last index that changed becomes preStar, which stays -1 if none changed.
			bool[] prevAchiev = {PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.SilverSnowman),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.CheerfulCarousel),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.LonelyPalm),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.GoldSnowman),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.GoldWheel),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.GoldPalm)};
						
            if (_isAeroBomb) {
                // Air-bomb scoring counts every green zone and every bomb given, and always gives
                // three stars.
                score = zones.greenCount * CONST.ZONE_POINTS + (bombCountParameter.greenCount + bombCountParameter.redCount + bombCountParameter.yellowCount) * CONST.BOMB_POINTS;
                starCount = STAR_COUNT.THREE;

                PlayerProgressDM3D.EndLevel(new LevelStatistic(starCount, score, 2.0f, new int[2], new int[3], new int[3]));
            } else {
                // With no limit, height defaults to 2. For height 2 and a measured 0.5, (2 - 0.5)
                // / 2 = 0.75 of HEIGHT_POINTS. A measured height above the limit adds nothing.
                float height = heightParameter <= 0 ? 2.0f : heightParameter;
                int pointOneStar = requiredGreenZoneCount * CONST.ZONE_POINTS;
                int pointThreeStar = (zones.greenCount + 1) * CONST.ZONE_POINTS;
                score = (int)(zones.greenActivatedCount * CONST.ZONE_POINTS + (bombCountParameter.greenCount + bombCountParameter.redCount + bombCountParameter.yellowCount - bombCountSummary[0] - bombCountSummary[1] - bombCountSummary[2]) * CONST.BOMB_POINTS + Mathf.Max(height - HeightPlaneClass.GetValue(), 0) / height * CONST.HEIGHT_POINTS);
                
				// A positive starPoints entry overrides the default threshold. By default, three
				// stars need (greenCount + 1) * ZONE_POINTS, and two stars need the midpoint
				// between that and the one-star score of requiredGreenZoneCount * ZONE_POINTS.
				if ((score >= pointThreeStar && starPoints[1] <= 0) || (score >= starPoints[1] && starPoints[1] > 0)) starCount = STAR_COUNT.THREE;
                else if ((score >= (pointOneStar + pointThreeStar) / 2 && starPoints[0] <= 0) || (score >= starPoints[0] && starPoints[0] > 0)) starCount = STAR_COUNT.TWO;
                
				Debug.Log(pointOneStar + " " + pointThreeStar + " " + score);
                
				PlayerProgressDM3D.EndLevel(new LevelStatistic(starCount, score, 2.0f, BombClass.GetCutBendCount(), bombCountSummary, new int[] { zones.greenActivatedCount, zones.redActivatedCount, DeepMineClass.activatedCount }));
			}

			bool[] currAchiev = {PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.SilverSnowman),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.CheerfulCarousel),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.LonelyPalm),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.GoldSnowman),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.GoldWheel),
						PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.GoldPalm)};
			for (byte i = 0; i < 6; i++)
			{
				Debug.Log("" + i + " " + prevAchiev[i] + " " + currAchiev[i]);
				if (prevAchiev[i] ^ currAchiev[i])
				{
					preStar = i;
				}
			}

            // Star count is passed zero-based. The first flag is true when fewer bombs remain than
            // were given. The second is true when every green zone was activated.
            menu.WinLevel(score, PlayerProgressDM3D.GetHighScore(), (int)starCount - 1,
                            bombCountParameter.greenCount + bombCountParameter.redCount + bombCountParameter.yellowCount - bombCountSummary[0] - bombCountSummary[1] - bombCountSummary[2] > 0, zones.greenCount > 0 && zones.greenActivatedCount == zones.greenCount,
							preStar);

            SoundMusic.PlayLevelEnd(true);
        }
        else
        {
            menu.LoseLevel(greenZoneIsComlete, redZoneIsComlete, heightIsComlete, bombIsComlete, PlayerProgressDM3D.GetHighScore());
            SoundMusic.PlayLevelEnd(false);
            PlayerProgressDM3D.LoseLevel(zones.redActivatedCount);
        }

        //remove all sounds
        Sound[] allSound = (Sound[])FindObjectsOfType(typeof(Sound));
        foreach (Sound s in allSound)
        {
            // Sound objects named nsnd are kept. Every other Sound object is destroyed.
            if (s.gameObject.name != "nsnd") Destroy(s.gameObject);
        }
    }

	public static BombClass GetBombPrefabs(BOMB_TYPE type)
	{
		// Returns a new instance, with the type value indexing bombPrefabs.
		return (BombClass)Instantiate(_this.bombPrefabs[(int)type]);
	}

	public static BombPositionClass GetBombPositionPrefabs(BOMB_TYPE type)
	{
		return null;
	}

	public static GameObject GetBombFxPrefabs(BOMB_TYPE type)
	{
		// In 3G mode the array is indexed by type minus one, so type 2 reads bombFxPrefabs3G[1].
		return MainMenu.is3G ? (GameObject)Instantiate(_this.bombFxPrefabs3G[(int)type - 1]) : (GameObject)Instantiate(_this.bombFxPrefabs[(int)type]);
	}

	[DuckTyped]
	protected override object CreateBeam(BeamParameter beamParameter)
	{
		return BeamClass.CreateBeam(beamParameter, transform);
	}

	[DuckTyped]
	protected override object CreateZoneObject(ZoneObjectParameter @params, UnityScript.Lang.Array zones)
	{
        // An id past the end of zoneObjectPrefabs falls back to prefab 0.
        GameObject go = (GameObject)Instantiate(allObjectsPrefab.zoneObjectPrefabs[@params.id >= allObjectsPrefab.zoneObjectPrefabs.Length ? 0 : @params.id]);
		go.transform.parent = transform;
		go.transform.position = @params.position;
		go.transform.localScale = @params.dimentions;

		Quaternion rot = go.transform.localRotation;
		Vector3 ang = rot.eulerAngles;

		ang.y = @params.angle;
		rot.eulerAngles = ang;
		go.transform.localRotation = rot;

		(zones[@params.zone_id] as ZoneClass).objectsToDestroy.Add(go);

		return go;
    }

	[DuckTyped]
	protected override object CreateZone(ZoneParameter @params)
	{
		// The zone type picks both the circle material and ZONE_TYPE. The dimensions size the box
		// collider rather than the scale.
		ZoneClass zone = ((GameObject)Instantiate(zoneObjectPrefab)).GetComponent(typeof(ZoneClass)) as ZoneClass;
        zone.circleRenderer.sharedMaterial = zoneMaterials[@params.type];
		zone.transform.position = @params.position;

		(zone.collider as BoxCollider).size = @params.dimentions;

		Quaternion rot = zone.transform.localRotation;
		Vector3 ang = rot.eulerAngles;

		ang.y = @params.angle;
		rot.eulerAngles = ang;
		zone.transform.localRotation = rot;

		zone.type = (ZONE_TYPE)@params.type;
		zone.transform.parent = transform;

		return zone;
	}

    [DuckTyped]
    protected override object CreatePile(PileParameter @params)
    {
        GameObject go = (GameObject)Instantiate(pilePrefab);
        go.transform.parent = transform;
        // Width sets a uniform scale on all three axes.
        go.transform.localScale = new Vector3(@params.width, @params.width, @params.width);
        go.transform.position = @params.position;

        Quaternion rot = go.transform.rotation;

        rot.eulerAngles = @params.rotation;
        go.transform.rotation = rot;

        return go;
    }

	protected override void CreateObjects()
	{
        //Clean up
        Resources.UnloadUnusedAssets();
        // Removes any air bomb left from the previous attempt.
        if (_aeroBomb != null) Destroy(_aeroBomb.gameObject);
        CONST.CrashGame();

        transform.position = Vector3.zero;

        // The zone and mine registries are reset before the base build fills them. The flags, the
        // counter and FreezeAll come after, so FreezeAll covers the beams just created.
        ZoneClass.Reset();
        DeepMineClass.Reset();

	    base.CreateObjects();

		_isDestruction = false;
		_isAeroBomb = false;
        BeamClass.FreezeAll();
        lastBombType = (BOMB_TYPE)(-1);
        levelEndCorrection = 0;

		//Start music
		SoundMusic.PlayLocationMusic(PlayerProgressDM3D.GetCurrentLocation());
    }

	[DuckTyped]
    protected override object CreateDecor(DecorParameter @params)
    {
        GameObject go = null;

        // A negative id places a deep mine instead of a decor prefab.
        if (@params.id >= 0) go = (GameObject)Instantiate(allObjectsPrefab.decorPrefabs[@params.id]);
        else go = (GameObject)Instantiate(deepMine);
        
        go.transform.parent = transform;
        go.transform.position = @params.position;
        go.transform.localScale = @params.dimentions;

        Quaternion rot = go.transform.localRotation;

        rot.eulerAngles = @params.angle;
        go.transform.localRotation = rot;

        return go;
    }

	public static Material GetMaterial(int value)
	{
		// Locations 1 and 2 use their own material sets, and any other location uses the default
		// set. All sets share the same index.
		Material material = _this.beamMaterials[value];
		int location = PlayerProgressDM3D.GetCurrentLocation();
		
		if(location == 1)       material = _this.beamDMaterials[value];
        else if (location == 2) material = _this.beamHMaterials[value];

        return material;
	}
	
	public static Material GetTransparentMaterial(int value)
	{
		Material material = _this.beamTransparentMaterials[value];
		int location = PlayerProgressDM3D.GetCurrentLocation();
		
		if(location == 1)       material = _this.beamDTransparentMaterials[value];
        else if (location == 2) material = _this.beamHTransparentMaterials[value];

        return material;
	}

	public static PhysicMaterial GetPhysicMaterial(int value)
	{
		return _this.beamPhysicMaterials[value];
    }

	public override bool IsLevelEnd()
	{
		// Short-circuiting means the counter rises only on settled calls. The sixth such call is
		// the first to return true.
		return !BombClass.IsUnexplodedBombs() && BeamClass.IsAllSleeping() && ++levelEndCorrection > 5;
	}

	public override void Update ()
	{
        // Runs every frame, even before destruction starts.
        CONST.CrashGameUpdate(Time.deltaTime);

		if (!_isDestruction) return;

		_levelTime -= Time.deltaTime;

		if (_levelTime != float.PositiveInfinity)	
		{
			// Timer expiry ends either mode. The settled check applies only to a normal explosion.
			if (_levelTime < 0 || (IsLevelEnd() && !_isAeroBomb)) EndLevel();
		}
	}

	public override void Main() {}
}
