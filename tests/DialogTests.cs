/*
 * Drives the game's dialogs through the device's text commands: the chapter and level lists,
 * buying a paid chapter with coins, home's pay button, the out-of-hearts dialog, the rating dialog
 * and the back key. Each test starts as a new player through GameTest, sets some state straight in
 * GameData or the heart controller, taps objects by name with Do, then checks the text that "look"
 * returns or finds a dialog by its type.
 */
using Escape.Core;
using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
	[Fact]
	public void TheLevelListLeadsFromAChapterToALevelOfIt()
	{
		// Level 1 is marked won straight in GameData, so the second item of the first chapter
		// opens level 2.
		GameData.Win(1, true, null);
		Do("tap levelListButton");
		Assert.Contains("chapterTexts1: Chapter 2 (locked)", Do("look"));
		Do("tap chapterButtons0");
		Do("tap items1/button");
		// The level opens over the following frames, so two are run before the screen is read.
		Engine.RunFrames(2);
		var screen = Do("look");
		Assert.Contains("levelText: Level 2", screen);
		// A new player has 10 hearts and opening the level takes one, leaving 9.
		Assert.Contains("heartCountText: 9", screen);
	}

	[Fact]
	public void ALockedPaidChapterOpensOnlyWhenBoughtWithCoins()
	{
		// 299 coins is one short of the 300 the dialog asks, so the first buy opens the shop and
		// leaves both the coins and the lock as they were.
		GameData.AddUserCoins(299);
		Do("tap levelListButton");
		Do("tap chapterButtons3");
		Assert.Contains("with the 300 coins", Do("look"));
		Do("tap buyButton");
		Assert.NotNull(Find<ShopDialog>());
		Assert.Equal(299, GameData.GetUserCoins());
		// Chapter buttons count from 0 and chapter ids from 1, so chapterButtons3 is the chapter
		// with id 4.
		Assert.False(GameData.IsChapterOpen(GameData.GetChapterVoById(4)));

		// With exactly 300 coins the buy spends them all and unlocks chapter 4, whose first item
		// is level 31.
		GameData.AddUserCoins(1);
		Do("tap buyButton");
		Assert.Equal(0, GameData.GetUserCoins());
		Assert.Contains("chapterTexts3: Chapter 4", Do("look"));
		Assert.DoesNotContain("Chapter 4 (locked)", Do("look"));
		Do("tap chapterButtons3");
		Assert.Contains("items0/levelText: 31", Do("look"));
	}

	[Fact]
	public void HomesPayButtonOffersThePaidChapterThenShowsItsLevels()
	{
		Do("tap payButton");
		Assert.Contains("Chapter 4: levels 31 to 40", Do("look"));
		// While chapter 4 is locked, play opens the dialog for opening chapters instead of the
		// level list.
		Do("tap PayChapterDialog/playButton");
		Assert.NotNull(Find<OpenChapterDialog>());
		Assert.Null(Find<LevelListDialog>());

		// Once the chapter is unlocked straight in GameData, the same button closes the pay dialog
		// and lists levels 31 to 40, the tenth item being 40.
		GameData.TryUnLockChapter(4);
		Do("tap PayChapterDialog/playButton");
		Assert.Null(Find<PayChapterDialog>());
		Assert.Contains("items9/levelText: 40", Do("look"));
	}

	[Fact]
	public void WithNoHeartsPlayAndNextShowTheTimeToTheNextHeart()
	{
		var strength = MonoSingleton<StrengthController>.Instance;
		strength.SetHeartCount(0);
		Do("tap playButton");
		Assert.Contains("You are out of hearts. Next heart in", Do("look"));
		Assert.NotNull(Find<HomeController>());
		Do("tap HeartNotEnoughDialog/closeButton");

		// One heart pays for this level, so after the win none is left for the next one.
		strength.SetHeartCount(1);
		Do("tap playButton");
		Engine.RunFrames(2);
		// A StageBase on a new object named Level is won at once to reach the win screen.
		new GameObject("Level").AddComponent<StageBase>().Win();
		Do("tap nextButton");
		Assert.NotNull(Find<HeartNotEnoughDialog>());
		// While the heart dialog is open the next button refuses taps; once it is closed the tap
		// goes through and Do answers with an empty string.
		Assert.Equal("nextButton is not interactable", Do("tap nextButton"));
		Do("tap HeartNotEnoughDialog/closeButton");
		Assert.Equal("", Do("tap nextButton"));
	}

	[Fact]
	public void FiveStarsLeadToTheRatingPageAndFewerToFeedback()
	{
		DialogManager.ShowDialog(DialogType.RateUsDialog, new RateUsDialogContext("rate_later"), DialogShowOption.STACK);
		// A slider at 1 counts as five stars: the first click closes the dialog and the rate
		// button prints the store link.
		Do("slide starSlider 1");
		Do("send RateUsDialog FirstUpClick");
		Assert.Null(Find<RateUsDialog>());
		Assert.Contains("OpenURL: market://", Printed(() => Do("tap rateButton")));

		CPlayerPrefs.SetBool("rate_later", true);
		DialogManager.ShowDialog(DialogType.RateUsDialog, new RateUsDialogContext("rate_later"), DialogShowOption.STACK);
		// Half the slider gives fewer than five stars, which leads to feedback; submitting it also
		// stores rate_later as false, as the check with a default of true shows.
		Do("slide starSlider 0.5");
		Do("send RateUsDialog FirstUpClick");
		Assert.Contains("ContactUs", Printed(() => Do("tap submitButton")));
		Assert.False(CPlayerPrefs.GetBool("rate_later", true));
	}

	[Fact]
	public void TheBackKeyLeavesTheGameAndTheLevelList()
	{
		Do("tap levelListButton");
		Do("tap chapterButtons0");
		// Back from the level list returns to the chapter list and not home.
		Do("back");
		Assert.Null(Find<LevelListDialog>());
		Assert.NotNull(Find<ChapterListDialog>());

		Do("tap chapterButtons0");
		Do("tap items0/button");
		Engine.RunFrames(2);
		// Back from inside a level returns to home.
		Do("back");
		Assert.NotNull(Find<HomeController>());
	}
}
