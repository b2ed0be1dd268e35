using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
	// Set before going back to the main menu to open its level select.
	public static bool openLevelSelect;
	public static bool is3G = false;
}
