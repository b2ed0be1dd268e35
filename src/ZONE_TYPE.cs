/// <summary>
/// A zone's type number, also the index of its material.
/// </summary>
[System.Serializable]
public enum ZONE_TYPE
{
	GREEN = 0,
	RED = 1,
}
