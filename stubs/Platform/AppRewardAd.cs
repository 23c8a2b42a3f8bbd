// Stand-in for the rewarded-video ad service (AppRewardAd): an ad loads at once and plays at once, rewarded, then closed.
using UnityEngine.Events;

public class AppRewardAd
{
	public static AppRewardAd AddCoins { get; internal set; } = new();

	public UnityEvent OnVideoLoaded = new(), OnVideoRewarded = new(), OnVideoClosed = new();
	bool loaded;

	public bool IsLoadedWhenShow() => loaded;

	public void LoadAd()
	{
		loaded = true;
		OnVideoLoaded.Invoke();
	}

	public void ShowAd()
	{
		if (!loaded) return;
		loaded = false;
		OnVideoRewarded.Invoke();
		OnVideoClosed.Invoke();
	}
}
