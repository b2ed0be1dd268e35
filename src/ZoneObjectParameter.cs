/*
 * Serializable record of one object's id, zone_id, position, dimentions and angle.
 */
using UnityEngine;

[System.Serializable]
public class ZoneObjectParameter
{
	public int id;
	public int zone_id;
	public Vector3 position;
	public Vector3 dimentions;
	public float angle;
}
