/*
 * One decor line: id, position, scale and Euler angles.
 */
using UnityEngine;

[System.Serializable]
public class DecorParameter
{
	public int id;
	public Vector3 position;
	public Vector3 dimentions;
	public Vector3 angle;
}
