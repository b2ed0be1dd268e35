using System;
using UnityEngine;

/// <summary>
/// The air strike's bomb: it falls for aeroBombFallTime, then clears the level once.
/// </summary>
[System.Serializable]
public class SuperBomb : MonoBehaviour
{
	public Action _Clear;
	public float speed = 10.0f;

	private float _time;

	public virtual void Update()
	{
		if (_time >= CONST.aeroBombFallTime) return;
		_time += Time.deltaTime;
		transform.position = transform.position - Vector3.up * speed * Time.deltaTime;
		if (_time >= CONST.aeroBombFallTime) _Clear();
	}
}
