/*
 * One beam from a level line: position, scale, Euler angles in degrees and a material index.
 */
using UnityEngine;

[System.Serializable]
public class BeamParameter
{
	public Vector3 position;
	public Vector3 dimentions;
	public Vector3 angle;
	public int material;
}
