using UnityEngine;

[System.Serializable]
public class HintCloudClass : MonoBehaviour
{
	// Interface hints point at the menu rather than at the level.
	public bool isInterface;

	public static void RemoveAll()
	{
		foreach (HintCloudClass hint in FindObjectsOfType(typeof(HintCloudClass))) Destroy(hint.gameObject);
	}

	public static void RemoveAllInterface()
	{
		foreach (HintCloudClass hint in FindObjectsOfType(typeof(HintCloudClass)))
			if (hint.isInterface) Destroy(hint.gameObject);
	}
}
