using UnityEngine;

/// <summary>
/// A deep mine counts the first beam that enters it.
/// </summary>
[System.Serializable]
public class DeepMineClass : MonoBehaviour
{
	public static int activatedCount;

	private bool _activated;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (_activated || !other.GetComponent(typeof(BeamClass))) return;
		_activated = true;
		activatedCount++;
	}

	public static void Reset()
	{
		activatedCount = 0;
	}
}
