/*
 * Each frame records whether the screen is wider than tall; a square screen counts as horizontal.
 */
using UnityEngine;

[System.Serializable]
public class RotateScreen4 : MonoBehaviour
{
	public static bool isHorisontal = true;

	public virtual void Update()
	{
		isHorisontal = Screen.width >= Screen.height;
	}
}
