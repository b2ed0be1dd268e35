/*
 * Parses a level's text into settings and parameter lists, then builds the level by passing each
 * parameter to the abstract Create methods a subclass implements. FromString resets every setting
 * and list first, so a second call replaces the previous level instead of adding to it.
 * CreateObjects calls Clear, then creates zones, beams, zone objects, piles and decor in that
 * order. Each created zone is pushed into one array in file order. That array goes to every
 * CreateZoneObject call, so every zone already exists when zone objects are made. The other
 * abstract members are game flow that a subclass supplies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads a level's text and builds it through the Create methods that a level game fills in.
/// </summary>
[System.Serializable]
public abstract class LevelBase : MonoBehaviour
{
	public BombCountParameter bombCountParameter = new BombCountParameter();
	public int requiredGreenZoneCount;
	public float heightParameter;
	public int[] starPoints = new int[2];
	public Vector3 cameraStartPosition;

	private List<ZoneParameter> _zones = new List<ZoneParameter>();
	private List<BeamParameter> _beams = new List<BeamParameter>();
	private List<ZoneObjectParameter> _zoneObjects = new List<ZoneObjectParameter>();
	private List<PileParameter> _piles = new List<PileParameter>();
	private List<DecorParameter> _decors = new List<DecorParameter>();

	public abstract void Awake();
	public abstract void OnDestroy();
	public abstract void Start();
	public abstract void Update();
	public abstract void Clear();
	public abstract IEnumerator LoadEnvironment(string id);
	public abstract IEnumerator StartLevel();
	public abstract void ExplodeLevel();
	public abstract IEnumerator ExplodeAeroBombLevel();
	public abstract void RetryLevel();
	public abstract void ToMainMenu();
	public abstract void NextLevel();
	public abstract void SkipLevel();
	public abstract void EndLevel();
	public abstract void EndLevel(bool isFail, Transform target);
	public abstract bool IsLevelEnd();
	protected abstract object CreateBeam(BeamParameter beamParameter);
	protected abstract object CreateZone(ZoneParameter @params);
	protected abstract object CreateZoneObject(ZoneObjectParameter @params, UnityScript.Lang.Array zones);
	protected abstract object CreatePile(PileParameter @params);
	protected abstract object CreateDecor(DecorParameter @params);

	/// <summary>
	/// One item a line, numbers in invariant culture; a line that starts with # is a comment.
	/// </summary>
	public virtual void FromString(string text)
	{
		bombCountParameter = new BombCountParameter();
		requiredGreenZoneCount = 0;
		heightParameter = 0;
		starPoints = new int[2];
		cameraStartPosition = Vector3.zero;
		_zones.Clear();
		_beams.Clear();
		_zoneObjects.Clear();
		_piles.Clear();
		_decors.Clear();

		// Text with Windows line endings leaves a trailing carriage return on each piece, which
		// Trim removes.
		foreach (string line in text.Split('\n'))
		{
			// Fields may be separated by spaces or tabs, and runs of separators count as one.
			string[] v = line.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (v.Length == 0 || v[0].StartsWith("#")) continue;
			// Unknown keywords are ignored. A known keyword with too few fields throws from F, and
			// a repeated setting line replaces the earlier one.
			switch (v[0])
			{
				// For "bombs 3 2 1 0" the green count is 3, red 2, yellow 1 and destroyAll false;
				// any nonzero fifth number makes destroyAll true.
				case "bombs":
					// Integer fields are read as floats and truncated, so "2.7" gives 2.
					bombCountParameter.greenCount = (int)F(v, 1);
					bombCountParameter.redCount = (int)F(v, 2);
					bombCountParameter.yellowCount = (int)F(v, 3);
					bombCountParameter.destroyAll = F(v, 4) != 0;
					break;
				case "green":
					requiredGreenZoneCount = (int)F(v, 1);
					break;
				case "height":
					heightParameter = F(v, 1);
					break;
				case "stars":
					starPoints = new int[] { (int)F(v, 1), (int)F(v, 2) };
					break;
				case "camera":
					cameraStartPosition = V(v, 1);
					break;
				case "beam":
					// "beam 0 1 0 2 0.5 1 0 0 45 1" gives position (0,1,0), scale (2,0.5,1),
					// angles (0,0,45) and material 1.
					_beams.Add(new BeamParameter { position = V(v, 1), dimentions = V(v, 4), angle = V(v, 7), material = (int)F(v, 10) });
					break;
				case "zone":
					// Zone fields: type, then position at 2 to 4, scale at 5 to 7, and a single
					// angle at 8.
					_zones.Add(new ZoneParameter { type = (int)F(v, 1), position = V(v, 2), dimentions = V(v, 5), angle = F(v, 8) });
					break;
				case "object":
					// Object fields: id, zone_id, position at 3 to 5, scale at 6 to 8, and angle
					// at 9.
					_zoneObjects.Add(new ZoneObjectParameter { id = (int)F(v, 1), zone_id = (int)F(v, 2), position = V(v, 3), dimentions = V(v, 6), angle = F(v, 9) });
					break;
				case "pile":
					// Pile fields: width, position at 2 to 4, and rotation at 5 to 7.
					_piles.Add(new PileParameter { width = F(v, 1), position = V(v, 2), rotation = V(v, 5) });
					break;
				case "decor":
					// Decor fields: id, position at 2 to 4, scale at 5 to 7, and angles at 8 to
					// 10.
					_decors.Add(new DecorParameter { id = (int)F(v, 1), position = V(v, 2), dimentions = V(v, 5), angle = V(v, 8) });
					break;
			}
		}
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same on any system locale; text that is not a number
	/// throws FormatException.
	/// </summary>
	private static float F(string[] v, int i) { return float.Parse(v[i], CultureInfo.InvariantCulture); }
	/// <summary>
	/// Reads three consecutive fields, starting at i, as x, y and z.
	/// </summary>
	private static Vector3 V(string[] v, int i) { return new Vector3(F(v, i), F(v, i + 1), F(v, i + 2)); }

	/// <summary>
	/// Builds the level read last: zones first, kept in file order for the zone objects.
	/// </summary>
	protected virtual void CreateObjects()
	{
		// The subclass's Clear runs first, so the new objects do not mix with the old level's.
		Clear();
		UnityScript.Lang.Array zones = new UnityScript.Lang.Array();
		foreach (ZoneParameter p in _zones) zones.Push(CreateZone(p));
		foreach (BeamParameter p in _beams) CreateBeam(p);
		foreach (ZoneObjectParameter p in _zoneObjects) CreateZoneObject(p, zones);
		foreach (PileParameter p in _piles) CreatePile(p);
		foreach (DecorParameter p in _decors) CreateDecor(p);
	}

	public virtual void Main() {}
}
