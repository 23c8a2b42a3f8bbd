using UnityEngine;

/// <summary>
/// Plays the background music and the sounds, clips from Resources/Sounds.
/// </summary>
public class AudioController : MonoSingleton<AudioController>
{
	[SerializeField]
	private AudioSource backgroundSource;
	[SerializeField]
	private AudioSource soundSource;

	public string CurrentBackgroundSound { get; private set; }

	public void PlayBackgroundMusic(string name)
	{
		CurrentBackgroundSound = name;
		backgroundSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
		backgroundSource.loop = true;
		// The music still changes while muted, so turning it on plays the scene's own music.
		backgroundSource.mute = !GameOptions.Instance.IsBgMusicOn;
		backgroundSource.Play();
	}

	public void MuteBackgroundMusic(bool mute)
	{
		backgroundSource.mute = mute;
	}

	public void PlaySound(string name)
	{
		soundSource.clip = Resources.Load<AudioClip>("Sounds/" + name);
		soundSource.Play();
	}
}
