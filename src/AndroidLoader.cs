/*
 * Shows a series of splash images full-screen, fading each in, holding it and fading it out, then
 * loads a scene additively and destroys the splash objects. The Start coroutine loads three images
 * from streaming assets into slots 0 to 2 and puts the inspector's third texture into slot 3.
 * Update does nothing until that loading ends. Update then counts _time down through each image's
 * cycle and calls SetNextTexture when the cycle runs out. A mouse click shortens the current
 * phase.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AndroidLoader : MonoBehaviour
{
	public float displayTime = 2.0f;
	public float fadeTime = 1.0f;
	public float minFadeTime = 0.5f;
	
	public string sceneName;
	public GameObject logo;
	public GameObject dirt;
	public GameObject text;
	
	public Texture[] _splashTextures;
	
	private float _time;
	private int _currentTexture;
	private float _aspect;
	
	private bool _canShow = true;
	private bool _clickFlag = false;

	public virtual void  Awake ()
	{
		// One full cycle per image: with the defaults, 1 * 2 + 2 = 4 seconds.
		_time = fadeTime * 2.0f + displayTime;
		logo.active = false;
		text.active = false;	
		DestroyObject(text);
	}
	
	public virtual IEnumerator  Start()
	{
		_canShow = false;
		
		// The inspector array must hold at least three entries; this one is shown last, from slot
		// 3.
		Texture lastTexture = _splashTextures[2];
		_splashTextures = new Texture[4];
		
		// On Android the streaming assets sit inside the packed archive and the path is already a URL.
		string path = Application.streamingAssetsPath.Contains("://") ? Application.streamingAssetsPath : "file://" + Application.streamingAssetsPath;
		WWW www = new WWW(path + "/00.png");
		yield return www;
		// A failed load leaves the slot null, and SetNextTexture skips null slots.
		if (www.error == null) _splashTextures[0] = www.texture; else Debug.Log(www.error);
		
		www = new WWW(path + "/01.png");
		yield return www;
		if (www.error == null) _splashTextures[1] = www.texture; else Debug.Log(www.error);
		
		www = new WWW(path + "/02.png");
		yield return www;
		if (www.error == null) _splashTextures[2] = www.texture; else Debug.Log(www.error);		
		
		_canShow = true;

		_splashTextures[3] = lastTexture;
		Start_();
	}
	
	public virtual void  Start_ ()
	{
		Resolution lastResolution = Screen.resolutions[Screen.resolutions.Length - 1];
		_aspect = 1.0f * lastResolution.width / lastResolution.height;
		
		// Starts at -1 so the first SetNextTexture shows slot 0.
		_currentTexture = -1;

		// Scales the logo against a 1024-pixel width, so a 2048-wide resolution doubles it.
		float factor = 1.0f * lastResolution.width / 1024.0f;
		
		Rect logoInset = logo.guiTexture.pixelInset;
		logoInset.width *= factor;
		logoInset.height *= factor;
		logo.guiTexture.pixelInset = logoInset;
		
		SetNextTexture();
		
	}
	
	public virtual void  Update()
	{
		if (!_canShow)
			return;
		
		// Clicks only shorten images before the last one.
		if (_clickFlag && _currentTexture < _splashTextures.Length - 1)
			Click();
		
		_time -= Time.deltaTime;

		InputUpdate(Time.deltaTime);
		
		if (_time <= 0)
		{
			_time = fadeTime * 2.0f + displayTime;
			SetNextTexture();
		}
		
		// Fade-in phase: with the defaults, _time falls from 4 to 3 and the alpha rises from 0 to
		// 0.5.
		if (_time > fadeTime + displayTime)
		{
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f * (fadeTime * 2.0f + displayTime - _time) / fadeTime);
			
			if (_currentTexture == _splashTextures.Length - 1)
				logo.guiTexture.color = guiTexture.color;
			
			return;
		}
				
		// Hold phase. On the last image the scene load starts here, and disabling stops Update so
		// the image stays at full alpha.
		if (_time > fadeTime)
		{
			if (_currentTexture == _splashTextures.Length - 1)
			{
				StartCoroutine(LoadApplication());
				enabled = false;
			}
				
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			
			return;
		}

		// Fade-out phase: the alpha falls from 0.5 to 0 as _time reaches 0.
		guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f * _time / fadeTime);
	}
	
	private void  SetNextTexture()
	{
		_currentTexture += 1;
		
		if (_currentTexture == _splashTextures.Length - 1)
		{
			logo.active = true;
		}
		
		if (_currentTexture >= _splashTextures.Length)
			StartCoroutine(LoadApplication());
		else
		{
			Texture texture = _splashTextures[_currentTexture];
			if (!texture)
			{
				SetNextTexture();
				return;
			}
		
			guiTexture.texture = texture;
	
			float width;
			float height;
	
			float aspect = 1.0f * texture.width / texture.height;
			
			// Against _aspect, earlier images are fitted inside the screen, while the last image
			// fills it and is cropped on one side.
			float direction = _currentTexture == _splashTextures.Length - 1 ? 1.0f : -1.0f;
	
			if (aspect * direction < _aspect * direction)
			{
				width = Screen.width;
				height = 1.0f * Screen.width / texture.width * texture.height;
			}
			else
			{
				height = Screen.height;
				width = 1.0f * Screen.height / texture.height * texture.width;
			}
			
			guiTexture.pixelInset = new Rect(-width * 0.5f, -height * 0.5f, width, height);
			
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
		}
		
		_clickFlag = false;
	}

	private IEnumerator  LoadApplication()
	{
		// Drops the texture references before the scene loads.
		for (int i = 0; i < _splashTextures.Length; ++ i)
			_splashTextures[i] = null;
		_splashTextures = null;
		
		yield return Application.LoadLevelAdditiveAsync(sceneName);
		
		DestroyObject(gameObject);
		DestroyObject(dirt);
		DestroyObject(logo);	
		DestroyObject(text);
	}
	
	private void  Click()
	{
		// Clicks are ignored during the first minFadeTime of the fade-in.
		if (_time > fadeTime * 2.0f + displayTime - minFadeTime)
			return;

		if (_time > fadeTime + displayTime)
		{
			// Jumps to the matching point of the fade-out: with the defaults, _time 3.3 (alpha
			// 0.35) becomes 0.7 (alpha 0.35).
			_time = fadeTime * 2.0f + displayTime - _time;
			_clickFlag = false;
			return;
		}
		
		if (_time > fadeTime)
		{
			// Skips the rest of the hold. During fade-out the flag stays set until SetNextTexture
			// clears it.
			_time = fadeTime;
			_clickFlag = false;
			return;
		}
	}

	private void InputUpdate(float deltaTime)
	{
		if (Input.GetMouseButtonDown(0))
			_clickFlag = true;
	}
}
