/*
 * Keeps every bomb and each type's remaining count in static state, and runs the delayed blasts.
 * Awake registers a bomb and takes one from its type's count. Both Awake and SetCount pass the
 * three counts plus a fixed 0 to GameMenu. StartExplosion starts each bomb's Explode coroutine.
 * After the bomb's delay, that coroutine hides the bomb, attaches an effect and pushes each uncut
 * beam in range. RestoreAll undoes the visible part of a blast, and RemoveAll destroys all bombs
 * and empties the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BombClass : MonoBehaviour
{
	public static List<BombClass> allBombs = new List<BombClass>();
	private static int[] _count = new int[3];

	public BOMB_TYPE type;
	public float radius = 2.0f;
	public float delay;
	public float force = 1000.0f;

	private bool _exploded;
	private GameObject _fx;

	// A placed bomb takes one from its type's count.
	public virtual void Awake()
	{
		allBombs.Add(this);
		// The count goes negative if more bombs of a type are placed than SetCount allowed.
		_count[(int)type]--;
		ShowCount();
	}

	public static void SetCount(BOMB_TYPE type, int count)
	{
		_count[(int)type] = count;
		ShowCount();
	}

	private static void ShowCount()
	{
		GameMenu.SetBombCount(new int[] { _count[0], _count[1], _count[2], 0 });
	}

	public static void StartExplosion()
	{
		foreach (BombClass bomb in allBombs)
			bomb.StartCoroutine(bomb.Explode());
	}

	private IEnumerator Explode()
	{
		yield return new WaitForSeconds(delay);
		_exploded = true;
		renderer.enabled = false;
		_fx = LevelGame.GetBombFxPrefabs(type);
		_fx.transform.position = transform.position;
		_fx.transform.parent = transform;
		foreach (BeamClass beam in BeamClass.allBeams)
			if (!beam.isCut && Vector3.Distance(beam.transform.position, transform.position) <= radius)
			{
				beam.isBent = true;
				beam.rigidbody.AddExplosionForce(force, transform.position, radius);
			}
	}

	public static void StopExplosion()
	{
		foreach (BombClass bomb in allBombs) bomb.StopAllCoroutines();
	}

	public static void RestoreAll()
	{
		foreach (BombClass bomb in allBombs)
		{
			bomb.StopAllCoroutines();
			Destroy(bomb._fx);
			// Clearing this makes IsUnexplodedBombs true again for the next try.
			bomb._exploded = false;
			bomb.renderer.enabled = true;
		}
	}

	public static bool IsUnexplodedBombs()
	{
		foreach (BombClass bomb in allBombs)
			if (!bomb._exploded) return true;
		return false;
	}

	public static int[] GetCutBendCount()
	{
		int[] count = new int[2];
		foreach (BeamClass beam in BeamClass.allBeams)
		{
			if (beam.isCut) count[0]++;
			if (beam.isBent) count[1]++;
		}
		return count;
	}

	public static void RemoveAll()
	{
		foreach (BombClass bomb in allBombs) Destroy(bomb.gameObject);
		allBombs.Clear();
	}
}
