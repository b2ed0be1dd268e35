/*
 * Prefab lists, which Scenes fills with one zone object and one decor item.
 */
using UnityEngine;

[System.Serializable]
public class AllObjects : MonoBehaviour
{
	public GameObject[] zoneObjectPrefabs;
	public GameObject[] decorPrefabs;
}
