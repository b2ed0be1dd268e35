/// <summary>
/// Bomb kinds, whose values index BombClass counts and the prefab arrays in Scenes.
/// </summary>
[System.Serializable]
public enum BOMB_TYPE
{
	NORMAL = 0,
	DOUBLE = 1,
	VACUUM = 2,
}
