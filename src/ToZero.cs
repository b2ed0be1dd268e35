/*
 * Moves the object to just above world height zero at startup.
 */
using UnityEngine;
using System;

[Serializable]
public class ToZero : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		float yMin = 0.01f;
		var p = transform.position;
		p.y = yMin;
		transform.position = p;
	}
}
