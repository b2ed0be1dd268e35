/*
 * Serializable record of a zone's type number, position, dimentions and angle.
 */
using UnityEngine;

[System.Serializable]
public class ZoneParameter
{
	public int type;
	public Vector3 position;
	public Vector3 dimentions;
	public float angle;
}
