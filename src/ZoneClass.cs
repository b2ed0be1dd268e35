/*
 * Each zone adds itself to a shared static list when it wakes. The first collider that carries a
 * BeamClass component marks the zone activated and destroys its listed objects. GetActivatedCount
 * counts green and red zones, and the activated ones of each, over that list until Reset empties
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A green or red zone: the first beam that enters it activates it and destroys its objects.
/// </summary>
[System.Serializable]
public class ZoneClass : MonoBehaviour
{
	private static List<ZoneClass> _zones = new List<ZoneClass>();

	public Renderer circleRenderer;
	public ZONE_TYPE type;
	public List<GameObject> objectsToDestroy = new List<GameObject>();

	private bool _activated;

	public virtual void Awake()
	{
		_zones.Add(this);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (_activated || !other.GetComponent(typeof(BeamClass))) return;
		_activated = true;
		foreach (GameObject go in objectsToDestroy) Destroy(go);
	}

	public static void Reset()
	{
		_zones.Clear();
	}

	public static AcivatedStruct GetActivatedCount()
	{
		AcivatedStruct count = new AcivatedStruct();
		// Any type other than GREEN is counted as red.
		foreach (ZoneClass zone in _zones)
			if (zone.type == ZONE_TYPE.GREEN)
			{
				count.greenCount++;
				if (zone._activated) count.greenActivatedCount++;
			}
			else
			{
				count.redCount++;
				if (zone._activated) count.redActivatedCount++;
			}
		return count;
	}
}
