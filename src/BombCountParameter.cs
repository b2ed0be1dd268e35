/// <summary>
/// Bomb limits and the destroy-all flag, read from a level's bombs line.
/// </summary>
[System.Serializable]
public class BombCountParameter
{
	public int greenCount;
	public int redCount;
	public int yellowCount;
	public bool destroyAll;
}
