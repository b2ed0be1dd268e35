/*
 * One pile line: width, then position and rotation vectors.
 */
using UnityEngine;

[System.Serializable]
public class PileParameter
{
	public float width;
	public Vector3 position;
	public Vector3 rotation;
}
