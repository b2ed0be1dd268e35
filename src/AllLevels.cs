using UnityEngine;

[System.Serializable]
public class AllLevels : MonoBehaviour
{
	// One slot per level, location * LEVEL_COUNT + level.
	public TextAsset[] levels;

	public virtual TextAsset GetLevel(int location, int level)
	{
		return levels[location * CONST.LEVEL_COUNT + level];
	}
}
