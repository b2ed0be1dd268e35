/*
 * Pulses a red text's alpha as |cos(time)|, so one full fade cycle takes π seconds. OnActive
 * restarts the cycle at full opacity.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DoubleText : MonoBehaviour
{
	private float _time;

	public virtual void Awake()
	{
        renderer.material.color = Color.red;
    }

	public virtual void OnActive()
	{
        _time = 0;
    }

	public virtual void Update()
	{
        _time += Time.deltaTime;
		Color color = renderer.material.color;
		
        color.a = Mathf.Abs(Mathf.Cos(_time));
        renderer.material.color = color;
    }

	public virtual void Main() {}
}
