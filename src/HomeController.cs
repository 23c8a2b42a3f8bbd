/*
 * Runs the home scene. Initialize wires the play, level-list, pause, shop and chapter-purchase
 * buttons, refreshes coins and switches to the home music. Dispose removes those listeners. Play
 * spends a heart and moves to the game scene, or opens the heart-shortage dialog when no hearts
 * are left. Back does nothing on this screen.
 */
using Core.Events;
using Core.Reg;
using UnityEngine;
using UnityEngine.UI;
using GameScript;
using I2.Loc;
using Core.DataFlyer;

public class HomeController: SceneBaseController
{
	[SerializeField]
	private Button playButton;
	[SerializeField]
	private Button levelListButton;
	[SerializeField]
	private Button pauseButton;
	[SerializeField]
	private Button shopButton_1;
	[SerializeField]
	private Button payButton;
	[SerializeField]
	private StrengthView strengthView;
	[SerializeField]
	private GameObject raycastMask;
	private int currentLevel;
	private int maxPassLevel;

	public override void Initialize(SceneContext context)
	{
		base.Initialize(context);
		// The raycast mask starts hidden and is shown only once play has begun.
		raycastMask.SetActive (false);
		currentLevel = GameData.GetCurrentLevel ();
		maxPassLevel = GameData.GetMaxPassedLevel ();
		playButton.onClick.AddListener (OnPlayClicked);
		levelListButton.onClick.AddListener (OnLevelListClicked);
		pauseButton.onClick.AddListener(OnPauseClicked);
		shopButton_1.onClick.AddListener (OnShopClick);
		payButton.onClick.AddListener (OnClickPayChapterButton);
		GameData.GetUserCoins ();
		GameData.UpdateUserCoins ();
		SoundHelper.ChangeBackgroundMusic(SoundConstants.BGM_HOME);
	}

	public override void Dispose()
	{
		playButton.onClick.RemoveAllListeners ();
		levelListButton.onClick.RemoveAllListeners ();
		pauseButton.onClick.RemoveAllListeners();
		shopButton_1.onClick.RemoveAllListeners ();
		payButton.onClick.RemoveAllListeners();
		base.Dispose();
	}

	private void OnPlayClicked()
	{
		SoundHelper.PlaySound("button_click");
		if (MonoSingleton<StrengthController>.Instance.GetHeartCount() > 0)
		{
			// The mask is shown before the heart animation, so no further taps land during the
			// transition. The heart is deducted at once, and the scene change waits for the
			// animation callback.
			raycastMask.gameObject.SetActive(true);
			MonoSingleton<StrengthController>.Instance.RemoveHeart(1);
            strengthView.DoRemoveHeartAnim(playButton.transform.position,()=>{
                SceneNavigator.GoGame(TransitionType.Flash);    
            });
		}
		else
		{
            // The dialog is given the level cached at Initialize, not one re-read from GameData.
            var context = new HeartNotEnoughDialogContext(currentLevel);
            DialogManager.ShowDialog(DialogType.HeartNotEnoughDialog, context, DialogShowOption.STACK);
		}
	}

	private void OnLevelListClicked()
	{
		SoundHelper.PlaySound("button_click");
		// The chapter list is given the current chapter id minus one, and true where the in-game
		// HUD passes false.
		DialogManager.ShowDialog(DialogType.ChapterListDialog, new ChapterListDialogContext(GameData.GetChapterVoByLevel(currentLevel).ChapterId - 1, true, null, -1), DialogShowOption.STACK);
	}

	private void OnClickPayChapterButton()
	{
		SoundHelper.PlaySound("button_click");
		var curChapterVo = GameData.GetChapterVoByLevel(currentLevel);
		var freeChapterCount = CollectionHelper.FindAll<int, ChapterVO>(GameData.ChaptersVos, x => x.ChapterType == ChapterType.Free).Count;
		// For a paid chapter, the free chapters are subtracted to give its index. With 3 free
		// chapters and current chapter id 5: 5 − 3 − 1 = 1. A free current chapter gives 0.
		var curChapterIndex = curChapterVo.ChapterType == ChapterType.NeedBuy ? curChapterVo.ChapterId - freeChapterCount - 1 : 0;
		var ctx = new PayChapterDialogContext(curChapterIndex);
		DialogManager.ShowDialog(DialogType.PayChapterDialog, ctx, DialogShowOption.STACK);
	}

	private void OnPauseClicked()
	{
		SoundHelper.PlaySound("button_click");
		var context = new DialogContext("home");
		DialogManager.ShowDialog(DialogType.PauseDialog, context, DialogShowOption.STACK);
		
	}

	public void OnShopClick()
	{
		ShopDialog.ShowDialog(ShopType.Coin, null);
	}

	/// <summary>
	/// Left empty, so back does nothing on the home screen.
	/// </summary>
	protected override void GoBack()
	{
	}
}
