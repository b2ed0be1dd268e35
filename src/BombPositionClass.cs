/*
 * A marker component; RemoveAll destroys every object that carries one.
 */
using UnityEngine;

[System.Serializable]
public class BombPositionClass : MonoBehaviour
{
	public static void RemoveAll()
	{
		foreach (BombPositionClass marker in FindObjectsOfType(typeof(BombPositionClass))) Destroy(marker.gameObject);
	}
}
