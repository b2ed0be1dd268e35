/// <summary>
/// Ratings in rising order, so taking the maximum keeps the best; LOCKED, at -1, loses to any
/// played result.
/// </summary>
[System.Serializable]
public enum STAR_COUNT
{
	LOCKED = -1,
	SKIP = 0,
	ONE = 1,
	TWO = 2,
	THREE = 3,
	SUPER = 4,
}
