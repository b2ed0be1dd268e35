using UnityEngine;

[System.Serializable]
public class LookAtCamera : MonoBehaviour
{
	// Every displayed object must always watch to the camera (for billboards)
	public virtual void  LateUpdate () {
		// Camera.main is null when no camera is tagged MainCamera.
		if (Camera.main != null)
			transform.LookAt(Camera.main.transform);
	}
}
