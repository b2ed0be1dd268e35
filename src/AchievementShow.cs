/*
 * A single popup queues icon-and-text pairs pushed through the static Show and displays them in
 * turn from Update. Awake and OnDestroy set and clear the shared instance, so Show does nothing
 * while none exists. Each Show re-activates the popup and moves it to local y 0.12.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AchievementShow : MonoBehaviour
{
	public GameObject icon;
	public TextMesh text;

	private static AchievementShow _this;

	private UnityScript.Lang.Array _queue = new UnityScript.Lang.Array();
	private float _time;

	public virtual void Awake()
	{
		_this = this;
	}

	public virtual void OnDestroy()
	{
		_this = null;
    }

	public virtual void Show(string text)
	{
		Show(0, text);
    }

	public static void Show(int iconID, string text)
	{
		if (!_this) return;
		
		_this._queue.Push(iconID);
		_this._queue.Push(text.Replace(' ', '_'));

		_this.gameObject.SetActiveRecursively(true);
		_this.renderer.enabled = true;

		Vector3 v = _this.transform.localPosition;

		v.y = 0.12f;
		_this.transform.localPosition = v;
	}
	
	// Shows one pair's text at a time for a few seconds, and hides the popup once none is left.
	public virtual void Update()
	{
		_time -= Time.deltaTime;
		if (_time > 0) return;
		if (_queue.length < 2)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
		// The first Shift drops the icon ID that was pushed before the text, so only the text is
		// shown.
		_queue.Shift();
		text.text = ((string)_queue.Shift()).Replace('_', ' ');
		_time = 3.0f;
	}
	
	public virtual void Main() {}
}
