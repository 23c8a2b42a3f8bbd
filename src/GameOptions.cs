/// <summary>
/// The player's sound switches, saved as they change.
/// </summary>
public class GameOptions
{
	public static GameOptions Instance { get; } = new GameOptions();

	public bool IsBgMusicOn
	{
		get { return CPlayerPrefs.GetBool("bg_music_on", true); }
		set { Set("bg_music_on", value); }
	}

	public bool IsBtnSoundOn
	{
		get { return CPlayerPrefs.GetBool("btn_sound_on", true); }
		set { Set("btn_sound_on", value); }
	}

	private void Set(string key, bool value)
	{
		CPlayerPrefs.SetBool(key, value);
		CPlayerPrefs.Save();
	}
}
