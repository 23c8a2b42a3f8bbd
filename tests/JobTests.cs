/*
 * Tests the main play loop through device commands: paying a heart to play, winning and moving on,
 * the pause menu and its sound switches, hints bought with coins or a video, the coin shop, the
 * icons of the level list, the loading overlay, heart recovery and progress kept over a restart.
 * Play sets the current level and taps play; Win puts a StageBase on the newest Level_ object and
 * wins it; Shown lists the parents of the visible objects with a name, and Source gets an
 * AudioSource by object name. "wait" commands let game time pass so that opening levels and timers
 * run.
 */
using System;
using System.Linq;
using Core.Reg;
using Escape.Core;
using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
	/// <summary>
	/// The one shared heart controller, reached through its singleton.
	/// </summary>
	static StrengthController Hearts => MonoSingleton<StrengthController>.Instance;

	static void Play(int level)
	{
		// The current level is set first, so the play button opens exactly this level.
		GameData.SetCurrentLevel(level);
		Do("tap playButton");
		// A second of game time lets the level screen open before anything is checked.
		Do("wait 1");
	}

	// The level prefab has no script: the level's own StageBase is added and solved.
	static void Win()
	{
		// Last picks the most recently made object whose name starts with Level_, that is the
		// level just opened.
		Engine.Objects.Last(o => o.name.StartsWith("Level_")).AddComponent<StageBase>();
		StageBase.Instance.Win();
		Do("wait 1");
	}

	// The parents of the shown objects of that name.
	static string Shown(string name)
	{
		// Names are joined with spaces in Engine.Objects order; a shown object without a parent
		// would throw here.
		return string.Join(" ", Engine.Objects.Where(o => o.activeInHierarchy && o.name == name).Select(o => o.transform.parent.name));
	}

	static AudioSource Source(string name)
	{
		// Last takes the newest object of that name when several exist.
		return Engine.Objects.Last(o => o.name == name).GetComponent<AudioSource>();
	}

	[Fact]
	public void PlayPaysAHeartAndOpensTheCurrentLevel()
	{
		// Play prints a level_enter event for level 5, and the screen then shows 9 of the starting
		// 10 hearts.
		Assert.Contains("event: level_enter L0005_0005 0@9", Printed(() => Play(5)));
		var screen = Do("look");
		Assert.Contains("levelText: Level 5", screen);
		Assert.Contains("heartCountText: 9", screen);
		// Level 5 has no hint.
		Assert.DoesNotContain("hintButton", screen);
	}

	[Fact]
	public void AWonLevelOffersNextWhichPaysAHeartAndGoesOn()
	{
		Play(2);
		Win();
		Assert.Equal(2, GameData.GetMaxPassedLevel());
		// After the win the hearts panel sits under the hud.
		Assert.Equal("hud", Shown("strengthRect"));
		Assert.Contains("shopButton", Do("look"));
		// The first win of level 2 brings up the rating dialog, while winning it again after a
		// restart from pause, at the end of this test, does not.
		Assert.NotNull(Find<RateUsDialog>());
		Do("tap RateUsDialog/closeButton");
		Do("tap nextButton");
		Do("wait 1");
		var screen = Do("look");
		Assert.Contains("levelText: Level 3", screen);
		// Two hearts are paid by now, one for level 2 and one for next.
		Assert.Contains("heartCountText: 8", screen);

		GameData.SetCurrentLevel(2);
		// pasueButton is the game's own name for its pause button inside a level.
		Do("tap pasueButton");
		Do("tap restartButton");
		Win();
		Assert.Null(Find<RateUsDialog>());
	}

	[Fact]
	public void NextWithNoLevelToPlayOpensTheChaptersAndPaysNothing()
	{
		// Level 30 is the last before the paid chapter, so next opens the dialog for opening
		// chapters, keeps level 30 current and takes no further heart, leaving the 9 after Play.
		Play(30);
		Win();
		Do("tap nextButton");
		Do("wait 1");
		Assert.NotNull(Find<OpenChapterDialog>());
		Assert.Equal(30, GameData.GetCurrentLevel());
		Assert.Contains("levelText: Level 30", Do("look"));
		Assert.Equal(9, Hearts.GetHeartCount());

		// With chapter 4 open, level 40 is the last of all 40, and next then shows the chapter
		// list.
		GameData.TryUnLockChapter(4);
		GameData.SetCurrentLevel(40);
		Do("tap pasueButton");
		Do("tap restartButton");
		Win();
		Do("tap nextButton");
		Assert.NotNull(Find<ChapterListDialog>());
	}

	[Fact]
	public void PauseSwitchesTheSoundsAndLeadsOn()
	{
		Do("tap pauseButton");
		Do("tap musicButton");
		Do("tap soundButton");
		// Shown gives the parent of each visible icon, so both the music and the sound switch show
		// their off icon in the pause dialog.
		Assert.Equal("PauseDialog(Clone) PauseDialog(Clone)", Shown("closeMusic") + " " + Shown("closeSound"));
		Assert.True(Source("backgroundSource").mute);
		var click = Source("soundSource");
		// The click source is stopped first, so isPlaying afterwards shows that the close tap
		// played no click sound.
		click.Stop();
		Do("tap PauseDialog/closeButton");
		Assert.False(click.isPlaying);
		Assert.False(GameOptions.Instance.IsBgMusicOn || GameOptions.Instance.IsBtnSoundOn);

		Play(1);
		// The muted music carries into the game screen.
		Assert.True(Source("backgroundSource").mute);
		var game = Find<GameController>();
		Do("tap pasueButton");
		Do("tap restartButton");
		// Restart from pause builds a new GameController, not the old one again.
		Assert.NotSame(game, Find<GameController>());
		Do("tap pasueButton");
		Do("tap levelListButton");
		Assert.Null(Find<PauseDialog>());
		// Level list from pause opens the list of the current chapter, levels 1 to 10, and closes
		// the pause dialog.
		Assert.Contains("items9/levelText: 10", Do("look"));
		Do("tap LevelListDialog/closeButton");
		Do("tap pasueButton");
		Do("tap goHomeButton");
		Assert.NotNull(Find<HomeController>());
	}

	[Fact]
	public void ABoughtHintShowsEveryStepAndStaysBought()
	{
		// 25 coins less the 20 the hint costs leaves the 5 checked below.
		GameData.AddUserCoins(25);
		Play(1);
		Do("tap hintButton");
		Do("tap buyHintBtn");
		Assert.Equal(5, GameData.GetUserCoins());
		// Restarting checks that the bought hint is saved on the device.
		Restart();
		Play(1);
		Do("tap hintButton");
		var screen = Do("look");
		// The first step shows no button back, the last step no button forward, and the bought
		// hint no longer offers buying.
		Assert.Contains("Look behind the picture", screen);
		Assert.DoesNotContain("buyHintBtn", screen);
		Assert.DoesNotContain("lastStepBtn", screen);
		Do("tap nextStepBtn");
		screen = Do("look");
		Assert.Contains("Use the key on the drawer.", screen);
		Assert.DoesNotContain("Look behind", screen);
		Assert.DoesNotContain("nextStepBtn", screen);
		Do("tap lastStepBtn");
		Assert.Contains("Look behind the picture", Do("look"));
	}

	[Fact]
	public void TooFewCoinsForAHintOpenTheShopAndAVideoPays()
	{
		// 19 coins is one short of the 20 a hint costs, so buying opens the shop and spends
		// nothing.
		GameData.AddUserCoins(19);
		Play(1);
		Do("tap hintButton");
		Do("tap buyHintBtn");
		Assert.NotNull(Find<ShopDialog>());
		Assert.Equal(19, GameData.GetUserCoins());
		Assert.Contains("buyHintBtn", Do("look"));
		Do("tap ShopDialog/closeButton");
		Do("tap videoButton");
		// A watched video adds 15 coins, from 19 to 34.
		Assert.Equal(34, GameData.GetUserCoins());
	}

	[Fact]
	public void TheShopSellsACoinPackOnlyWhenPaid()
	{
		Do("tap shopButton_1");
		var screen = Do("look");
		Assert.Contains("rows0/numCoinsText: 1,000  Coins", screen);
		Assert.Contains("rows0/priceText: $0.99", screen);
		// The shop shows three coin packs.
		Assert.Equal("rows0 rows1 rows2", Shown("numCoinsText"));
		// While the store does not pay, a purchase adds no coins and leaves no loading overlay
		// open.
		Do("send rows1 OnPurchaseButtonPressed");
		Assert.Equal(0, GameData.GetUserCoins());
		Assert.Null(Find<LoadingDialog>());
		// The paying store is turned off again in finally so that later tests, which share the
		// static setting, get a store that does not pay.
		PlatformAPI.SetStorePaysForTests(true);
		try
		{
			Do("send rows1 OnPurchaseButtonPressed");
		}
		finally
		{
			PlatformAPI.SetStorePaysForTests(false);
		}
		// The second pack adds 3000 coins to the 0 the player had.
		Assert.Contains("coinText: 3000", Do("look"));
	}

	[Fact]
	public void TheLevelListShowsPassedNextAndLockedLevels()
	{
		// With 3 levels won, items 0 to 2 show as passed, item 3 as the next level with neither
		// icon, and items 4 to 9 as locked.
		GameData.Win(3, true, null);
		Do("tap levelListButton");
		Do("tap chapterButtons0");
		Assert.Equal("items0 items1 items2", Shown("passIcon"));
		Assert.Equal("items4 items5 items6 items7 items8 items9", Shown("lockIcon"));
		// A locked level does not open: the hearts stay at 10 and the list stays shown.
		Do("tap items5/button");
		Do("wait 1");
		Assert.Equal(10, Hearts.GetHeartCount());
		Assert.NotNull(Find<LevelListDialog>());

		GameData.TryUnLockChapter(4);
		// Winning 32 in chapter 4 shows 31 and 32 as passed and 33 as next, yet GetMaxPassedLevel
		// stays at 3.
		GameData.Win(32, true, null);
		Do("tap LevelListDialog/closeButton");
		Do("tap chapterButtons3");
		Assert.Equal("items0 items1", Shown("passIcon"));
		Assert.Equal("items3 items4 items5 items6 items7 items8 items9", Shown("lockIcon"));
		Assert.Equal(3, GameData.GetMaxPassedLevel());
	}

	[Fact]
	public void ALockedFreeChapterNamesTheLevelToPass()
	{
		Do("tap levelListButton");
		Do("tap chapterButtons2");
		// The third chapter, a free one, names level 20 as the one to pass.
		Assert.Contains("normalLevelToast: You need pass level 20", Do("look"));
	}

	[Fact]
	public void LoadingSharesOneOverlayAndATimedOneClosesItself()
	{
		var overlay = LoadingDialog.StartLoading();
		// A second StartLoading while one overlay is shown returns that same overlay.
		Assert.Same(overlay, LoadingDialog.StartLoading());
		LoadingDialog.EndLoading();
		// After EndLoading the overlay object is destroyed, so it compares as false.
		Assert.False(overlay);
		var closed = false;
		// A timed overlay closes itself and calls back after 1 second: still open at 0.9 and gone
		// at 1.1.
		LoadingDialog.ShowDialog(1, () => closed = true);
		Do("wait 0.9");
		Assert.False(closed);
		Assert.NotNull(Find<LoadingDialog>());
		Do("wait 0.2");
		Assert.True(closed);
		Assert.Null(Find<LoadingDialog>());
	}

	[Fact]
	public void HeartsComeBackEachQuarterHourUpToTen()
	{
		// Hearts are full, so playing sets the recovery start to the present in place of the
		// hour-old time.
		Hearts.SetStartRecoverTime(DateTime.Now.AddHours(-1));
		Do("tap playButton");
		Assert.True(DateTime.Now - Hearts.StartRecoverTime < TimeSpan.FromSeconds(5));
		Hearts.RemoveHeart(2);
		Restart();
		// 10 hearts less one paid for play and two removed leaves 7, kept over the restart.
		Assert.Equal(7, Hearts.GetHeartCount());
		var start = DateTime.Now.AddMinutes(-40);
		Hearts.SetStartRecoverTime(start);
		Do("wait 1.1");
		// 40 minutes at one heart per quarter hour gives 2 hearts, from 7 to 9, and the start
		// moves on 30 minutes so that the 10 minutes left over still count.
		Assert.Equal(9, Hearts.GetHeartCount());
		Assert.Equal(start.AddMinutes(30), Hearts.StartRecoverTime);
		Hearts.SetStartRecoverTime(start.AddHours(-9));
		Do("wait 1.1");
		// Nine hours more would give far more hearts, but the count stops at 10.
		Assert.Equal(10, Hearts.GetHeartCount());
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		// The video gives 15 coins, music is turned off, level 1 is won and level 2 opened, all
		// before the restart below.
		Play(1);
		Do("tap hintButton");
		Do("tap videoButton");
		Do("tap HintDialog/closeBtn");
		Do("tap pasueButton");
		Do("tap musicButton");
		Do("tap PauseDialog/closeButton");
		Win();
		Do("tap backButton");
		Do("tap levelListButton");
		Do("tap chapterButtons0");
		Do("tap items1/button");
		Do("wait 1");
		Restart();
		Assert.Contains("coinText: 15", Do("look"));
		Assert.Equal(1, GameData.GetMaxPassedLevel());
		Assert.True(Source("backgroundSource").mute);
		Do("tap playButton");
		Do("wait 1");
		// The current level is kept too, so play after the restart opens level 2.
		Assert.Contains("levelText: Level 2", Do("look"));
	}
}
