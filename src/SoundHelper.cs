public static class SoundConstants
{
	public const string BGM_HOME = "bgm_home";
	public const string BGM_GAME = "bgm_game";
}

public static class SoundHelper
{
	public static void ChangeBackgroundMusic(string name)
	{
		MonoSingleton<AudioController>.Instance.PlayBackgroundMusic(name);
	}

	/// <summary>
	/// Silent while the button sound option is off.
	/// </summary>
	public static void PlaySound(string name)
	{
		if (GameOptions.Instance.IsBtnSoundOn)
		{
			MonoSingleton<AudioController>.Instance.PlaySound(name);
		}
	}
}
