/*
 * Sets the object at the base of its parent's box collider, scales it to the collider's horizontal
 * diagonal, and spins it about local Y.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAtRotate : MonoBehaviour {
	public void Start() {
		Vector3 size = (transform.parent.collider as BoxCollider).size;
		var lp = transform.localPosition;
		lp.y = size.y * -0.5f;
		transform.localPosition = lp;
		size.y = 0f;
		transform.localScale = Vector3.one * size.magnitude * 0.3f;
	}
	
	public void LateUpdate() {
		if (Camera.main) {
			// One turn every ten seconds with the angle decreasing; at 2.5 s, Repeat gives 0.75,
			// so 270 degrees.
			var angle = Mathf.Repeat(-Time.fixedTime * 0.1f, 1f) * 360f;
			var rotation = transform.localRotation;
			var euler = rotation.eulerAngles;
			euler.y = angle;
			rotation.eulerAngles = euler;
			transform.localRotation = rotation;
		}
	}
}
