/*
 * Keeps a single persistent game object holding the player's progress: the current location and
 * level, per-level statistics, achievement states and location locks, all stored in the AM_Code
 * key-value store under keys starting with _PREFIX. Every public static accessor first calls
 * AddPlayerProgressDM3D, which creates the object on first use; its _Awake runs Init, which loads
 * the statistics and achievements and picks the platform's ID tables from version. EndLevel merges
 * a finished level's result, saves it, updates the no-loss streak and re-checks every achievement,
 * while LoseLevel records the attempt and clears the streak. GetStars turns stored star states
 * into per-level numbers that the totals, skip count and achievement thresholds are built on.
 * Location lock values are 1 (the default, locked), -1 (earned, waiting for UnlockLocation) and 0
 * (unlocked).
 */
using UnityEngine;

[System.Serializable]
public class PlayerProgressDM3D : MonoBehaviour
{
    /// <summary>
    /// Read by Init and UnlockAchievements, so it must be set before the first accessor creates the
    /// instance.
    /// </summary>
    public static GAME_VERSION version = GAME_VERSION.Windows;

    public static string _PREFIX = "dm3d_hol_";
    /// <summary>
    /// Number of levels in a location that may be skipped before the following ones count as locked
    /// in GetSkipCount and GetStars.
    /// </summary>
    static int MAX_SKIP_COUNT = 3;

    static PlayerProgressDM3D _this;
    /// <summary>
    /// -1 means not yet read from storage; the getters load it lazily and cache it.
    /// </summary>
    int _currentLocation = -1;
    int _currentLevel = -1;

    /// <summary>
    /// Static and never saved, indexed as location * LEVEL_COUNT + level; a 1 marks a level
    /// finished since the last LoseLevel. Replaying the same level sets the same entry again, so it
    /// counts once.
    /// </summary>
    static int[] oneTry = new int[CONST.LOCATION_COUNT * CONST.LEVEL_COUNT];

    long[] locationLeaderboardID;
    long[] locationLeaderboardIDgc = { 1040247, 1040267, 1040277 };

    long[] achievementsID;

    long[] achievementsIDgc = {
            1456772, 1456782, 1457102, 1457092, 1457082, 1457072, 1457062, 1457052, 1457042, 1457032,
            1457022, 1457012, 1457002, 1456992, 1456982, 1456972, 1456962, 1456952, 1456942, 1456932,
            1456922, 1456912, 1456902, 1456892, 1456872, 1456862, 1456852, 1456842, 1456832, 1456822,
            1456812, 1456802, 1456792 };

    /// <summary>
    /// Per-achievement state: 0 locked, 1 unlocked, 2 unlocked and already visited by the Update
    /// walk. Saved one digit per achievement.
    /// </summary>
    int[] achievements = new int[(int)ACHIEVEMENT.Count];
    string gameCenterPrefix = string.Empty;

    LevelStatistic[,] levelStatistics;
    /// <summary>
    /// Index of the Update walk over achievements; -1 means idle.
    /// </summary>
    int _currentAchievement = -1;

    /// <summary>
    /// Named with a leading underscore, so Unity does not call it on its own; AddPlayerProgressDM3D
    /// calls it right after adding the component. The first instance becomes the singleton and
    /// loads state, later ones are destroyed at once.
    /// </summary>
    public virtual void _Awake()
    {
        if (_this == null)
        {
            _this = this;
            Init();
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Clears the singleton only when this is it, so destroying a duplicate leaves the live
    /// instance registered.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (_this != null && _this == this)
            _this = null;
    }

    public static void AddPlayerProgressDM3D()
    {
        if (_this == null)
        {
            Debug.Log("AddPlayerProgressDM3D");

            GameObject playerProgressDM3D = new GameObject("PlayerProgressDM3D");
            ((PlayerProgressDM3D)playerProgressDM3D.AddComponent(typeof(PlayerProgressDM3D)))._Awake();
        }
    }

    public static int GetCurrentLocation()
    {
        AddPlayerProgressDM3D();
        // Negative means not cached; a missing key gives location 0.
        if (_this._currentLocation < 0)
            _this._currentLocation = AM_Code.GetInt(_PREFIX + "current_location", 0);
        return _this._currentLocation;
    }

    public static void SetCurrentLocation(int value)
    {
        AddPlayerProgressDM3D();
        // Out-of-range values are ignored, leaving both the cache and the stored value unchanged.
        if (value >= 0 && value < CONST.LOCATION_COUNT)
        {
            _this._currentLocation = value;
            AM_Code.SetInt(_PREFIX + "current_location", _this._currentLocation);
        }
    }

    public static int GetCurrentLevel()
    {
        AddPlayerProgressDM3D();
        if (_this._currentLevel < 0)
            _this._currentLevel = AM_Code.GetInt(_PREFIX + "current_level", 0);
        return _this._currentLevel;
    }

    public static void SetCurrentLevel(int value)
    {
        AddPlayerProgressDM3D();
        // Same range rule as SetCurrentLocation, against LEVEL_COUNT.
        if (value >= 0 && value < CONST.LEVEL_COUNT)
        {
            _this._currentLevel = value;
            AM_Code.SetInt(_PREFIX + "current_level", _this._currentLevel);
        }
    }

    void LoadAchievements()
    {
        // Each character is one achievement's digit in ACHIEVEMENT order. A shorter string leaves
        // the remaining entries at 0, extra characters are ignored, and a non-digit character
        // makes int.Parse throw.
        string achievementString = AM_Code.GetString(_PREFIX + "ach", string.Empty);
        for (ACHIEVEMENT i = ACHIEVEMENT.Novice;
            i < (ACHIEVEMENT)(achievementString.Length) && i < ACHIEVEMENT.Count;
            i = i + 1)
        {
            achievements[(int)i] = int.Parse(achievementString[(int)i].ToString());
        }
    }

    void SaveAchievements()
    {
        string achievementString = string.Empty;
        // Writes exactly one digit per achievement, so LoadAchievements can read the string back
        // by character position.
        for (int i = 0; i < (int)ACHIEVEMENT.Count; i++)
            achievementString += achievements[i].ToString("0");

        AM_Code.SetString(_PREFIX + "ach", achievementString);
    }

    void Init()
    {
        Debug.Log("Init");

        // Each level's record is rebuilt from its saved string; a level never saved is built from
        // the empty string.
        levelStatistics = new LevelStatistic[CONST.LOCATION_COUNT, CONST.LEVEL_COUNT];

        for (byte location = 0; location < CONST.LOCATION_COUNT; location++)
            for (byte level = 0; level < CONST.LEVEL_COUNT; level++)
                levelStatistics[location, level] = new LevelStatistic(AM_Code.GetString(_PREFIX + "level_statistic_" + location + "_" + level, string.Empty));

        LoadAchievements();

        // Chooses the leaderboard and achievement ID tables and the prefix passed to
        // DM3D_Purchase.Init. The four Android cases leave gameCenterPrefix empty, and the desktop
        // cases get zero-filled arrays of the right length.
        switch (version)
        {
            case GAME_VERSION.iPhonePaid:
                {
                    locationLeaderboardID = new long[] { 1040247, 1040267, 1040277 };
                    achievementsID = new long[] {
						1456772, 1456782, 1457102, 1457092, 1457082, 1457072, 1457062, 1457052, 1457042, 1457032,
						1457022, 1457012, 1457002, 1456992, 1456982, 1456972, 1456962, 1456952, 1456942, 1456932,
						1456922, 1456912, 1456902, 1456892, 1456872, 1456862, 1456852, 1456842, 1456832, 1456822,
						1456812, 1456802, 1456792 };
                    gameCenterPrefix = "iph";
                }
                break;
            case GAME_VERSION.iPadPaid:
                {
                    locationLeaderboardID = new long[] { 1040247, 1040267, 1040277 };
                    achievementsID = new long[] {
						1456772, 1456782, 1457102, 1457092, 1457082, 1457072, 1457062, 1457052, 1457042, 1457032,
						1457022, 1457012, 1457002, 1456992, 1456982, 1456972, 1456962, 1456952, 1456942, 1456932,
						1456922, 1456912, 1456902, 1456892, 1456872, 1456862, 1456852, 1456842, 1456832, 1456822,
						1456812, 1456802, 1456792 };
                    gameCenterPrefix = "ipd";
                }
                break;
            case GAME_VERSION.iPhoneFree:
                {
                    locationLeaderboardID = new long[] { 1040317, 1040307, 1040297 };
                    achievementsID = new long[] {
						1457432, 1457422, 1457412, 1457402, 1457392, 1457382, 1457372, 1457362, 1457352, 1457342,
						1457332, 1457322, 1457312, 1457302, 1457292, 1457282, 1457272, 1457262, 1457252, 1457242,
						1457232, 1457222, 1457212, 1457202, 1457192, 1457182, 1457172, 1457162, 1457152, 1457142,
						1457132, 1457122, 1457112 };
                    gameCenterPrefix = "iphfr";
                }
                break;
            case GAME_VERSION.iPadFree:
                {
                    locationLeaderboardID = new long[] { 1040317, 1040307, 1040297 };
                    achievementsID = new long[] {
						1457432, 1457422, 1457412, 1457402, 1457392, 1457382, 1457372, 1457362, 1457352, 1457342,
						1457332, 1457322, 1457312, 1457302, 1457292, 1457282, 1457272, 1457262, 1457252, 1457242,
						1457232, 1457222, 1457212, 1457202, 1457192, 1457182, 1457172, 1457162, 1457152, 1457142,
						1457132, 1457122, 1457112 };
                    gameCenterPrefix = "ipdfr";
                }
                break;
            case GAME_VERSION.AndroidMarket:
            case GAME_VERSION.AndroidAmazonPaid:
            case GAME_VERSION.AndroidAmazonFree:
            case GAME_VERSION.AndroidGetJar:
                {
                    locationLeaderboardID = new long[] { 1040347, 1040367, 1040377 };
                    achievementsID = new long[] {
						1457772, 1457762, 1457752, 1457742, 1457732, 1457722, 1457712, 1457702, 1457692, 1457682,
						1457672, 1457662, 1457652, 1457642, 1457632, 1457622, 1457612, 1457602, 1457592, 1457582,
						1457572, 1457562, 1457552, 1457542, 1457532, 1457522, 1457512, 1457502, 1457492, 1457482,
						1457472, 1457462, 1457452 };
                }
                break;
            case GAME_VERSION.MacOSPaid:
            case GAME_VERSION.MacOSFree:
            case GAME_VERSION.Windows:
                {
                    locationLeaderboardID = new long[3];
                    achievementsID = new long[(int)ACHIEVEMENT.Count];
                    if (version == GAME_VERSION.MacOSPaid)
                        gameCenterPrefix = "mac";
                    else if (version == GAME_VERSION.MacOSFree)
                        gameCenterPrefix = "macfr";
                    else if (version == GAME_VERSION.Windows)
                        gameCenterPrefix = "win";
                }
                break;
        }
        // Runs after the switch so the purchase module receives the prefix chosen for this
        // version; its return value is only logged.
        Debug.Log("DM3D_Purchase.Init " + DM3D_Purchase.Init(null, gameCenterPrefix));
    }

    public static int GetHighScore()
    {
        AddPlayerProgressDM3D();
        // Returns the stored points of the current location and level, not the score of a running
        // game.
        return _this.levelStatistics[GetCurrentLocation(), GetCurrentLevel()].points;
    }

    public static void EndLevel(LevelStatistic levelStatistic)
    {
        AddPlayerProgressDM3D();
        // When the merged record's Update returns true, NewHighScore sums the points of that
        // location's levels.
        if (_this.levelStatistics[GetCurrentLocation(), GetCurrentLevel()].Update(levelStatistic))
            _this.NewHighScore(GetCurrentLocation());
        // The record is saved even when Update returns false, so the key always matches the
        // in-memory record.
        AM_Code.SetString(_PREFIX + "level_statistic_" +
            GetCurrentLocation() + "_" + GetCurrentLevel(),
            _this.levelStatistics[GetCurrentLocation(), GetCurrentLevel()].ToString());

        // Marks the level in the no-loss streak before counting, so the level just finished counts
        // toward the thresholds below.
        oneTry[GetCurrentLocation() * CONST.LEVEL_COUNT + GetCurrentLevel()] = 1;

        int[] oneTryInLocation = new int[CONST.LOCATION_COUNT];
        for (int location = 0; location < CONST.LOCATION_COUNT; location++)
            for (int level = 0; level < CONST.LEVEL_COUNT; level++)
                oneTryInLocation[location] += oneTry[location * CONST.LEVEL_COUNT + level];

        // Example: finishing three different levels of location 1 with no LoseLevel in between
        // gives oneTryInLocation[1] = 3 and unlocks LuckyStiff; three more add Serpentine.
        if (oneTryInLocation[1] >= 3) _this.UnlockAchievement(ACHIEVEMENT.LuckyStiff);
        if (oneTryInLocation[2] >= 3) _this.UnlockAchievement(ACHIEVEMENT.Rescuer);
        if (oneTryInLocation[1] >= 6) _this.UnlockAchievement(ACHIEVEMENT.Serpentine);
        if (oneTryInLocation[2] >= 6) _this.UnlockAchievement(ACHIEVEMENT.Rote);

        // Runs after the streak checks so SaveAchievements inside UnlockAchievements also stores
        // the achievements unlocked here.
        _this.UnlockAchievements(levelStatistic);
    }

    public static void LoseLevel(int redActivatedCount)
    {
        // Keeps the highest redActivatedCount seen for this level in zoneCount[1], which feeds the
        // Persistent total in UnlockAchievements.
        _this.levelStatistics[GetCurrentLocation(), GetCurrentLevel()].zoneCount[1] =
            Mathf.Max(_this.levelStatistics[GetCurrentLocation(), GetCurrentLevel()].zoneCount[1], redActivatedCount);
        AM_Code.SetString(_PREFIX + "level_statistic_" +
            GetCurrentLocation() + "_" + GetCurrentLevel(),
            _this.levelStatistics[GetCurrentLocation(), GetCurrentLevel()].ToString());

        // Any loss ends the streak in every location, not just the current one.
        oneTry = new int[CONST.LOCATION_COUNT * CONST.LEVEL_COUNT];
    }

    void NewHighScore(int location)
    {
        int locationPoints = 0;
        for (byte level = 0; level < CONST.LEVEL_COUNT; level++)
        {
            LevelStatistic levelStatistic = levelStatistics[location, level];
            locationPoints += levelStatistic.points;
        }
    }

    void UnlockAchievement(ACHIEVEMENT id)
    {
        // Logs only on the 0-to-1 change; Max keeps an entry already at 2 from dropping back to 1.
        if (achievements[(int)id] <= 0)
            Debug.Log(">>> Unlock ACHIEVEMENT : " + id + " <<<");
        achievements[(int)id] = Mathf.Max(achievements[(int)id], 1);
    }

    public static bool IsAchievementUnlock(ACHIEVEMENT id)
    {
        AddPlayerProgressDM3D();
        return _this.achievements[(int)id] > 0;
    }

    void UnlockAchievements(LevelStatistic ls)
    {
        // Only these versions mark locations as earned from the star total.
        bool runOnAppleOrAmazonOrAndroidOrMacOS =
               (version == GAME_VERSION.iPhonePaid ||
                version == GAME_VERSION.iPadPaid ||
                version == GAME_VERSION.AndroidAmazonPaid ||
                version == GAME_VERSION.AndroidAmazonFree ||
                version == GAME_VERSION.AndroidGetJar ||
                version == GAME_VERSION.MacOSPaid ||
                version == GAME_VERSION.Windows);
        int allStars = GetAllStars();
        // Only a still-locked location (positive value) moves to -1, so a location set to 0 by
        // UnlockLocation is never locked again. Example: 50 stars in total marks location 1 but
        // not location 2, which needs 85.
        if (runOnAppleOrAmazonOrAndroidOrMacOS && allStars >= 45)
            if (AM_Code.GetInt(_PREFIX + "location_lock_1", 1) > 0)
                AM_Code.SetInt(_PREFIX + "location_lock_1", -1);
        if (runOnAppleOrAmazonOrAndroidOrMacOS && allStars >= 85)
            if (AM_Code.GetInt(_PREFIX + "location_lock_2", 1) > 0)
                AM_Code.SetInt(_PREFIX + "location_lock_2", -1);

        int[] levels = new int[CONST.LOCATION_COUNT];
        int allLevels = 0;
        int[] finishLevels = new int[CONST.LOCATION_COUNT];
        int allFinishLevels = 0;

        int[] beamCount = new int[2];
        int[] bombCount = new int[3];
        int[] zoneCount = new int[3];

        // Each pass counts three-star levels and levels with at least one star in this location,
        // and adds every level's counters to game-wide totals.
        for (int location = 0; location < CONST.LOCATION_COUNT; location++)
        {
            int[] stars = GetStars(location);
            // stars[0] is the location's first level, so finishing it grants that location's
            // first-step achievement.
            if (stars[0] >= 1)
                switch (location)
                {
                    case 0:
                        UnlockAchievement(ACHIEVEMENT.TheFirstStep);
                        break;
                    case 1:
                        UnlockAchievement(ACHIEVEMENT.WelcomeToFunland);
                        break;
                    case 2:
                        UnlockAchievement(ACHIEVEMENT.HelloDreamIsland);
                        break;
                }
            levels[location] = finishLevels[location] = 0;
            for (int level = 0; level < CONST.LEVEL_COUNT; level++)
            {
                if (stars[level] >= 3) levels[location]++;
                if (stars[level] >= 1) finishLevels[location]++;
                LevelStatistic ls2 = _this.levelStatistics[location, level];
                beamCount[0] += ls2.beamCount[0];
                beamCount[1] += ls2.beamCount[1];
                bombCount[0] += ls2.bombCount[0];
                bombCount[1] += ls2.bombCount[1];
                // The third bomb counter is summed only from location 2.
                if (location == 2)
                    bombCount[2] += ls2.bombCount[2];
                zoneCount[0] += ls2.zoneCount[0];
                zoneCount[1] += ls2.zoneCount[1];
                zoneCount[2] += ls2.zoneCount[2];
            }
            allLevels += levels[location];
            allFinishLevels += finishLevels[location];
        }

        // allLevels counts three-star levels across all locations, so these thresholds grow with
        // the best results.
        if (allLevels >= 3)
            UnlockAchievement(ACHIEVEMENT.Novice);
        if (allLevels >= 6)
            UnlockAchievement(ACHIEVEMENT.Amateur);
        if (allLevels >= 15)
            UnlockAchievement(ACHIEVEMENT.Medalist);
        if (allLevels >= 25)
            UnlockAchievement(ACHIEVEMENT.Honorable);
        if (allLevels >= 40)
            UnlockAchievement(ACHIEVEMENT.Expert);
        if (allLevels >= 60)
            UnlockAchievement(ACHIEVEMENT.ImALegend);
        if (finishLevels[0] >= 20)
            UnlockAchievement(ACHIEVEMENT.SilverSnowman);
        if (finishLevels[1] >= 20)
            UnlockAchievement(ACHIEVEMENT.CheerfulCarousel);
        if (finishLevels[2] >= 20) UnlockAchievement(ACHIEVEMENT.LonelyPalm);
        if (levels[0] >= 20)
            UnlockAchievement(ACHIEVEMENT.GoldSnowman);
        if (levels[1] >= 20)
            UnlockAchievement(ACHIEVEMENT.GoldWheel);
        if (levels[2] >= 20)
            UnlockAchievement(ACHIEVEMENT.GoldPalm);
        if (allFinishLevels >= 25)
            UnlockAchievement(ACHIEVEMENT.Advanced);
        if (allFinishLevels >= 50)
            UnlockAchievement(ACHIEVEMENT.TheBest);
        if (beamCount[0] >= 20)
            UnlockAchievement(ACHIEVEMENT.ChipsAreFlying);
        if (beamCount[1] >= 8)
            UnlockAchievement(ACHIEVEMENT.Bender);
        if (bombCount[0] >= 10)
            UnlockAchievement(ACHIEVEMENT.Spark);
        if (bombCount[1] >= 45)
            UnlockAchievement(ACHIEVEMENT.Flame);
        if (bombCount[2] >= 4)
            UnlockAchievement(ACHIEVEMENT.Twinkle);
        if (zoneCount[0] >= 20)
            UnlockAchievement(ACHIEVEMENT.Smile);
        if (zoneCount[0] >= 30)
            UnlockAchievement(ACHIEVEMENT.Joy);
        if (zoneCount[0] >= 50)
            UnlockAchievement(ACHIEVEMENT.Delight);
        if (zoneCount[1] >= 20)
            UnlockAchievement(ACHIEVEMENT.Persistent);
        if (zoneCount[2] >= 4)
            UnlockAchievement(ACHIEVEMENT.HighPressure);
        // Uses only the just-finished result ls: a level won with no bombs of any kind unlocks a
        // location-specific achievement for locations 1 and 2.
        if (ls.bombCount[0] == 0 && ls.bombCount[1] == 0 && ls.bombCount[2] == 0)
            switch (GetCurrentLocation())
            {
                case 1:
                    UnlockAchievement(ACHIEVEMENT.Destroyer);
                    break;
                case 2:
                    UnlockAchievement(ACHIEVEMENT.InadmissibleLuxury);
                    break;
            }

        // Saves before starting the Update walk; the 1-to-2 marks that walk makes are stored only
        // at a later save.
        SaveAchievements();
        OperationCallback(true);
    }

    public static int GetSkipCount()
    {
        AddPlayerProgressDM3D();
        int location = GetCurrentLocation();
        int level = GetCurrentLevel();
        // -1 means no skip applies: the level already has a star state above zero, or it is the
        // last level of the location.
        if (_this.levelStatistics[location, level].starCount > 0
            || level == CONST.LEVEL_COUNT - 1)
            return -1;

        int skipCount = 0;
        // && binds tighter than ||, so skipCount only grows on SKIP levels; reaching the third
        // skip or meeting a LOCKED earlier level returns 0.
        for (byte i = 0; i < level; i++)
            if (_this.levelStatistics[location, i].starCount == STAR_COUNT.SKIP
                && ++skipCount == MAX_SKIP_COUNT ||
                _this.levelStatistics[location, i].starCount == STAR_COUNT.LOCKED)
                return 0; // Locked

        // Example: one skipped earlier level and no locked ones gives 3 - 1 = 2 skips left.
        return MAX_SKIP_COUNT - skipCount;
    }

    public static int GetAllStars()
    {
        int stars = 0;
        for (int location = 0; location < CONST.LOCATION_COUNT; location++)
            stars += GetLocationStars(location);
        return stars;
    }

    public static int GetLocationStars(int location)
    {
        AddPlayerProgressDM3D();
        int[] stars = GetStars(location);
        int locationStars = 0;
        for (int i = 0; i < CONST.LEVEL_COUNT; i++)
            if (stars[i] > 0)
                locationStars += stars[i];
        return locationStars;
    }

    public static int GetLocationLevels(int location)
    {
        AddPlayerProgressDM3D();
        int[] stars = GetStars(location);
        int locationLevels = 0;
        for (int i = 0; i < CONST.LEVEL_COUNT; i++)
            if (stars[i] > 0)
                locationLevels++;
        return locationLevels;
    }

    public static int[] GetStars(int location)
    {
        AddPlayerProgressDM3D();
        int[] stars = new int[CONST.LEVEL_COUNT];
        int skipCount = 0;
        for (byte level = 0; level < CONST.LEVEL_COUNT; level++)
        {
            LevelStatistic ls = _this.levelStatistics[location, level];
            STAR_COUNT starCount = ls.starCount;
            switch (starCount)
            {
                case STAR_COUNT.LOCKED:
                    // A locked level reads 0 while it is the first level or no more than three
                    // skips came before it, otherwise -1. Setting skipCount past the limit makes
                    // every later locked level read -1.
                    if (skipCount <= MAX_SKIP_COUNT || level == 0)
                        stars[level] = 0;
                    else
                        stars[level] = -1;
                    skipCount = MAX_SKIP_COUNT + 1; // Locked
                    break;
                // Each skipped level counts toward the limit and shows no stars.
                case STAR_COUNT.SKIP:
                    skipCount++;
                    stars[level] = 0;
                    break;
                case STAR_COUNT.ONE:
                    stars[level] = 1;
                    break;
                case STAR_COUNT.TWO:
                    stars[level] = 2;
                    break;
                case STAR_COUNT.THREE:
                    stars[level] = 3;
                    break;
                // SUPER shows as 3 stars, the same as THREE.
                case STAR_COUNT.SUPER:
                    stars[level] = 3;
                    break;
            }
        }

        return stars;
    }

    public static bool IsLocationUnlock(int location)
    {
        // Location 0 is always open; any other is open only once its stored value is exactly 0, so
        // an earned (-1) location still reads as locked.
        bool isUnlock = (location == 0 ||
            AM_Code.GetInt(_PREFIX + "location_lock_" + location, 1) == 0);
        int stars = GetAllStars();
        return isUnlock;
    }

    public static void UnlockLocation(int location)
    {
        AM_Code.SetInt(_PREFIX + "location_lock_" + location, 0);
    }

    public static bool MustLocationUnlock(int location)
    {
        // True when the location has been earned from stars but UnlockLocation has not yet set it
        // to 0.
        return AM_Code.GetInt(_PREFIX + "location_lock_" + location, 1) < 0;
    }

    public virtual void Update()
    {
        // Moves one achievement per frame: an entry at 1 is set to 2 and the index stays there, so
        // the next frame sees 2 and moves on. Past the last achievement the walk returns to idle
        // (-1).
        if (_currentAchievement >= 0)
            if (_currentAchievement >= (int)ACHIEVEMENT.Count)
                _currentAchievement = -1;
            else if (achievements[_currentAchievement] == 1)
                achievements[_currentAchievement] = 2;
            else
                _currentAchievement++;
    }

    void OperationCallback(bool success)
    {
        // Starts the Update walk from index 0 only when it is idle; a walk already running
        // continues where it is.
        if (_currentAchievement < 0) _currentAchievement++;
    }

    public static void OF_OpenDashboard()
    {
        // Only logs; nothing is opened.
        Debug.Log("OpenFeint: Open Dashboard");
    }

    public static void GC_OpenLeaderboard()
    {
        // Only logs; nothing is opened.
        Debug.Log("GameCenter: Open Leaderboard");
    }

    public static void GC_OpenAchievements()
    {
        // Only logs; nothing is opened.
        Debug.Log("GameCenter: Open Achievements");
    }
};
