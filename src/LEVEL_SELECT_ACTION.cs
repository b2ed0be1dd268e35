/*
 * Lists the actions the level-select menus can request, such as navigation, locations, twenty
 * levels, sound and music toggles, shop and social entries, each with a fixed explicit integer
 * value.
 */
using UnityEngine;

[System.Serializable]
public enum LEVEL_SELECT_ACTION
{	NONE = 0,
	MAIN_MENU = 1,
	SELECT_LOCATION = 2,
	LOCATION_ALPENVILLE = 3,
	LOCATION_FUNLAND = 4,
	LOCATION_DREAMISLAND = 5,
	LOCATION_GIFT = 6,
	LOCATION_RATE = 7,
	LEVEL_01  = 8,
	LEVEL_02  = 9,
	LEVEL_03  = 10,
	LEVEL_04  = 11,
	LEVEL_05  = 12,
	LEVEL_06  = 13,
	LEVEL_07  = 14,
	LEVEL_08  = 15,
	LEVEL_09  = 16,
	LEVEL_10  = 17,
	LEVEL_11  = 18,
	LEVEL_12  = 19,
	LEVEL_13  = 20,
	LEVEL_14  = 21,
	LEVEL_15  = 22,
	LEVEL_16  = 23,
	LEVEL_17  = 24,
	LEVEL_18  = 25,
	LEVEL_19  = 26,
	LEVEL_20  = 27,
	LOCATION_UNLOCK = 28,
	SOUND = 29,
	MUSIC = 30, 
	SETUP = 31, 
	EXIT  = 32,
	SHOP  = 33,
	UPGRADE = 34,
	CUPS = 35,
	GAME_CENTER_L = 36,
	GAME_CENTER_A = 37,
	OPEN_FEINT = 38,
	SOCIAL = 39,
}
