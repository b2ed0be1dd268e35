/// <summary>
/// In-game button actions; MAIN_MENU, value 0, is the only one.
/// </summary>
[System.Serializable]
public enum IN_GAME_BUTTON_ACTION
{
	MAIN_MENU = 0,
}
