/*
 * Creates beams from level parameters and keeps each created beam in the static allBeams list,
 * which BombClass and HeightPlaneClass walk. Only Remove takes a beam out of that list. The static
 * helpers act on the whole list: they freeze and unfreeze physics, mark beams that contain a bomb
 * as cut, and check whether every beam is at rest.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BeamClass : MonoBehaviour
{
	public static List<BeamClass> allBeams = new List<BeamClass>();

	// Cut beams held a bomb when the explosion started; bent ones were in a blast's reach.
	[HideInInspector] public bool isCut;
	[HideInInspector] public bool isBent;

	public static BeamClass CreateBeam(BeamParameter p, Transform parent)
	{
		// A cube primitive with a Rigidbody. The material index picks both its render material and
		// its physic material through LevelGame.
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = "beam";
		go.AddComponent(typeof(Rigidbody));
		go.renderer.sharedMaterial = LevelGame.GetMaterial(p.material);
		go.collider.material = LevelGame.GetPhysicMaterial(p.material);
		go.transform.parent = parent;
		go.transform.position = p.position;
		go.transform.localScale = p.dimentions;
		Quaternion rot = go.transform.rotation;
		rot.eulerAngles = p.angle;
		go.transform.rotation = rot;

		BeamClass beam = go.AddComponent(typeof(BeamClass)) as BeamClass;
		allBeams.Add(beam);
		return beam;
	}

	public virtual void Remove()
	{
		allBeams.Remove(this);
		Destroy(gameObject);
	}

	// True when p lies in the beam's box, set by its position and scale.
	public virtual bool Holds(Vector3 p)
	{
		Vector3 d = p - transform.position;
		// lossyScale can be negative, hence the Abs calls. A beam at (0,1,0) with scale (2,0.5,1)
		// holds (0.9,1.2,0), since 0.9 ≤ 1, 0.2 ≤ 0.25 and 0 ≤ 0.5.
		Vector3 half = transform.lossyScale * 0.5f;
		return Mathf.Abs(d.x) <= Mathf.Abs(half.x) && Mathf.Abs(d.y) <= Mathf.Abs(half.y) && Mathf.Abs(d.z) <= Mathf.Abs(half.z);
	}

	public static void FreezeAll()
	{
		foreach (BeamClass beam in allBeams) beam.rigidbody.isKinematic = true;
	}

	public static void UnfreezeAll()
	{
		foreach (BeamClass beam in allBeams) beam.rigidbody.isKinematic = false;
	}

	public static void PreCutAll()
	{
		// Explode skips cut beams, so this has to run before StartExplosion to take effect.
		foreach (BeamClass beam in allBeams)
			foreach (BombClass bomb in BombClass.allBombs)
				if (beam.Holds(bomb.transform.position)) beam.isCut = true;
	}

	public static bool IsAllSleeping()
	{
		foreach (BeamClass beam in allBeams)
			if (!beam.rigidbody.IsSleeping()) return false;
		return true;
	}
}
