using UnityEngine;

/// <summary>
/// A one-shot sound: an object named after its clip that destroys itself when the clip ends.
/// </summary>
[System.Serializable]
public class Sound : MonoBehaviour
{
	public static void DelayBomb() { Play("delay_bomb"); }
	public static void BombBox(bool open) { Play(open ? "box_open" : "box_close"); }
	public static void Menu(bool show) { Play(show ? "menu_show" : "menu_hide"); }

	private static void Play(string clip)
	{
		GameObject go = new GameObject(clip);
		go.AddComponent(typeof(Sound));
		AudioSource source = go.AddComponent(typeof(AudioSource)) as AudioSource;
		source.clip = Resources.Load("Sounds/" + clip) as AudioClip;
		source.Play();
	}

	public virtual void Update()
	{
		if (!audio.isPlaying) Destroy(gameObject);
	}
}
