using UnityEngine;

/// <summary>
/// The one music object: it outlasts scenes and plays the location's loop or a level's end.
/// </summary>
[System.Serializable]
public class SoundMusic : MonoBehaviour
{
	private static SoundMusic _this;

	public virtual void OnDestroy()
	{
		_this = null;
	}

	public static void PlayLocationMusic(int location) { Play("music_" + location, true); }
	public static void PlayLevelEnd(bool win) { Play(win ? "level_win" : "level_lose", false); }

	private static void Play(string clip, bool loop)
	{
		if (!_this)
		{
			GameObject go = new GameObject("music");
			DontDestroyOnLoad(go);
			go.AddComponent(typeof(AudioSource));
			_this = go.AddComponent(typeof(SoundMusic)) as SoundMusic;
		}
		_this.audio.clip = Resources.Load("Sounds/" + clip) as AudioClip;
		_this.audio.loop = loop;
		_this.audio.Play();
	}
}
