using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One level's best result. ToString writes it as space-separated numbers, which the string
/// constructor reads back.
/// </summary>
[System.Serializable]
public class LevelStatistic
{
	public STAR_COUNT starCount = STAR_COUNT.LOCKED;
	public int points;
	public float height;
	public int[] beamCount = new int[2];
	public int[] bombCount = new int[3];
	public int[] zoneCount = new int[3];

	public LevelStatistic(STAR_COUNT starCount, int points, float height, int[] beamCount, int[] bombCount, int[] zoneCount)
	{
		this.starCount = starCount;
		this.points = points;
		this.height = height;
		this.beamCount = beamCount;
		this.bombCount = bombCount;
		this.zoneCount = zoneCount;
	}

	// An empty string is a level never played: LOCKED with zeros.
	public LevelStatistic(string text)
	{
		string[] v = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (v.Length == 0) return;
		starCount = (STAR_COUNT)int.Parse(v[0]);
		points = int.Parse(v[1]);
		height = float.Parse(v[2], CultureInfo.InvariantCulture);
		int[][] counts = { beamCount, bombCount, zoneCount };
		int n = 3;
		foreach (int[] count in counts)
			for (int i = 0; i < count.Length; i++) count[i] = int.Parse(v[n++]);
	}

	public override string ToString()
	{
		return string.Join(" ", (int)starCount, points, height.ToString(CultureInfo.InvariantCulture),
			string.Join(" ", beamCount), string.Join(" ", bombCount), string.Join(" ", zoneCount));
	}

	/// <summary>
	/// Keeps the best of each value; answers whether other's points beat the stored points.
	/// </summary>
	public bool Update(LevelStatistic other)
	{
		bool better = other.points > points;
		starCount = (STAR_COUNT)Mathf.Max((int)starCount, (int)other.starCount);
		points = Mathf.Max(points, other.points);
		height = Mathf.Max(height, other.height);
		for (int i = 0; i < beamCount.Length; i++) beamCount[i] = Mathf.Max(beamCount[i], other.beamCount[i]);
		for (int i = 0; i < bombCount.Length; i++) bombCount[i] = Mathf.Max(bombCount[i], other.bombCount[i]);
		for (int i = 0; i < zoneCount.Length; i++) zoneCount[i] = Mathf.Max(zoneCount[i], other.zoneCount[i]);
		return better;
	}
}
