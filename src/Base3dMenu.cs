/*
 * A base for 3D menu behaviours. It holds waiting, layer and finger state for subclasses and gives
 * lifecycle and click-coroutine hooks that do nothing here. It also offers static helpers to play
 * or cross-fade a clip, returning the clip length, and to set a layer on a whole object tree.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Base3dMenu : MonoBehaviour
{
	protected bool _waiting;
	protected int _layer = 0;
    
    protected int _fingerID = -1;

	protected virtual Vector2 IsClick()
	{
		// Returns Vector2.zero unless the left button went down this frame.
		return !Input.GetMouseButtonDown(0) ? Vector2.zero : (Vector2)Input.mousePosition;
    }

	public virtual void Awake() {}
	public virtual void Start() {}
	public virtual void Update() {}
	public virtual void OnDestroy() {}

	protected virtual IEnumerator ClickButton(GameObject btn)
	{
		return null;
	}

	protected virtual IEnumerator ClickButton(string name)
	{
		return null;
	}

	protected virtual IEnumerator ClickButton(string name, GameObject btn)
	{
		return null;
	}

	protected virtual IEnumerator _UseAeroBombCallBack(bool result)
	{
		return null;
	}

	public virtual IEnumerator WaitForDoubleClick(float time)
	{
		return null;
	}
	
	public static float PlayAnim(Animation anim, string name, float speed)
	{
		float length = anim[name].length;

		anim[name].speed = speed;
		
		// A negative speed plays the clip backwards, so it must start at its end. For example,
		// length 2 at speed -1 runs from 2 down to 0.
		if (speed < 0) anim[name].time = length;

		anim.Play(name);

		
		return length;
	}

	protected static float CrossFadeAnim(Animation anim, string name, float speed)
	{
		return CrossFadeAnim(anim, name, speed, -1);
	}

	protected static float CrossFadeAnim(Animation anim, string name, float speed, float fadeLength)
	{
		float length = anim[name].length;

		anim[name].speed = speed;
		if (speed < 0) anim[name].time = length;

		// With no fade length given, the fade takes a tenth of the clip, so a 1.5 s clip fades in
		// over 0.15 s.
		if (fadeLength < 0) fadeLength = length * 0.1f;

		anim.CrossFade(name, fadeLength);
		
		return length;
    }

	protected static void SetLayerRecursively(GameObject gameObject, int layer)
	{
		// A null object ends that branch. Children are visited depth-first.
		if (!gameObject) return;

		gameObject.layer = layer;
		
		foreach(Transform tm in gameObject.transform)
		{
			SetLayerRecursively(tm.gameObject, layer);
        }
    }

	public virtual void Main() {}
}
