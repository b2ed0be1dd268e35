using UnityEngine;

[System.Serializable]
public class HeightPlaneClass : MonoBehaviour
{
	// The top of the highest beam's box, or 0 with no beams.
	public static float GetValue()
	{
		float top = 0;
		foreach (BeamClass beam in BeamClass.allBeams)
			top = Mathf.Max(top, beam.transform.position.y + Mathf.Abs(beam.transform.lossyScale.y) * 0.5f);
		return top;
	}
}
