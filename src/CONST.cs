using UnityEngine;

public class CONST
{
	public const int LEVEL_COUNT = 20;
	public const int LOCATION_COUNT = 3;
	public const int ZONE_POINTS = 1000;
	public const int BOMB_POINTS = 500;
	public const int HEIGHT_POINTS = 1000;
	// Seconds an explosion may last before the level ends anyway.
	public const float maxLevelTime = 30;
	public const float aeroBombFallTime = 3;

	/// <summary>
	/// One entry per level, location * LEVEL_COUNT + level: the location digit, then "00".
	/// </summary>
	public static readonly string[] environmentID = EnvironmentID();

	private const float CRASH_DELAY = 5;
	private static float _crashTime = float.PositiveInfinity;

	private static string[] EnvironmentID()
	{
		string[] id = new string[LOCATION_COUNT * LEVEL_COUNT];
		for (int i = 0; i < id.Length; i++) id[i] = (i / LEVEL_COUNT) + "00";
		return id;
	}

	/// <summary>
	/// A build that fails the engine's genuine check quits a few seconds after a level is built.
	/// </summary>
	public static void CrashGame()
	{
		if (Application.genuineCheckAvailable && !Application.genuine)
			_crashTime = CRASH_DELAY;
	}

	public static void CrashGameUpdate(float deltaTime)
	{
		_crashTime -= deltaTime;
		if (_crashTime <= 0) Application.Quit();
	}
}
