/*
 * Runs the in-level HUD. Start reads the current level, wires up the buttons and keeps the next
 * button and arrow hidden. SetSuccess records the win, rate-limits a rate-us prompt, reveals the
 * next, shop and strength widgets, slides the top bar away and starts a looping arrow bounce. Win,
 * on the next button, spends a heart and loads the next level, or opens the chapter list after the
 * last level. Update counts play time and pulses the hint button after three minutes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Core.Reg;
using I2.Loc;
public class GameHUD : MonoSingleton<GameHUD>
{
    private int currentLevel;
    private int maxPassLevel;
    [SerializeField]
    private Button pasueButton;
    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Button backButton;
    [SerializeField]
    private Button shopButton;
    [SerializeField]
    private RectTransform strengthRect;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Button hintButton;
    [SerializeField]
    private Image arrow;
    [SerializeField]
    private StrengthView strengthView;
    private bool showArrow = true;

    private bool isSuccess;
    private float waitTime;
    private bool isPlayHint;
    private Sequence tweener;
    private Sequence hintGuideSeq;
    void Start()
    {
        // The game music is switched only if it is not already playing, so replaying a level does
        // not restart the track.
        if(MonoSingleton<AudioController>.Instance.CurrentBackgroundSound != SoundConstants.BGM_GAME)
        {
            SoundHelper.ChangeBackgroundMusic(SoundConstants.BGM_GAME);
        }
        // SendReport reads the level from GameData itself, so it can run before currentLevel is
        // set.
        SendReport("level_enter");
        currentLevel = GameData.GetCurrentLevel();
        maxPassLevel = GameData.GetMaxPassedLevel();
        isSuccess = false;
        backButton.onClick.AddListener(OnBackClick);
        pasueButton.onClick.AddListener(OnPauseClicked);
        nextButton.onClick.AddListener(Win);
        waitTime = 0f;
        isPlayHint = false;
        if (HintManager.Instance.GetVO(currentLevel) == null) {
            hintButton.gameObject.SetActive(false);
        }
        hintButton.onClick.AddListener(OnHintClick);
        shopButton.onClick.AddListener(OnShopClick);
        nextButton.gameObject.SetActive(isSuccess);
        // A zero-length fade makes the arrow transparent at once, so the later fade-in in
        // SetSuccess starts from zero alpha.
        arrow.DOFade(0f, 0);
        arrow.gameObject.SetActive(isSuccess);
        // Any level at or below zero is labelled as the guide level.
        levelText.text = currentLevel <= 0 ? "Guide Level" : $"Level {currentLevel}";
    }
    
    void OnDestroy()
    {
        backButton.onClick.RemoveAllListeners();
        pasueButton.onClick.RemoveAllListeners();
        nextButton.onClick.RemoveAllListeners();
        hintButton.onClick.RemoveAllListeners();
        shopButton.onClick.RemoveAllListeners();
    }

    public void SetSuccess(bool success)
    {
        isSuccess = success;
       
        // The rate-us dialog appears only on level 2 and only once, because the flag is saved
        // straight after it is set.
        if (currentLevel == 2 && !CPlayerPrefs.GetBool("first_show_rate_us",false)) {
            CPlayerPrefs.SetBool ("first_show_rate_us", true);
            CPlayerPrefs.Save ();
            DialogManager.ShowDialog (DialogType.RateUsDialog, null, DialogShowOption.STACK);
        }
        // Progress is recorded only when the current level is not the last one, judged by
        // GameData.GetMaxLevelCount.
        if (currentLevel != GameData.GetMaxLevelCount()) {
            GameData.Win (currentLevel, true, null);
        } 
        nextButton.gameObject.SetActive(isSuccess);
        shopButton.gameObject.SetActive(isSuccess);
        strengthRect.gameObject.SetActive(isSuccess);
        // The pause button, hint button and level label rise to anchored Y 100 over 0.3 s. Only
        // when the label's tween completes do the shop, strength and back widgets drop to Y -125
        // with an overshoot.
        pasueButton.GetComponent<RectTransform>().DOAnchorPosY(100,0.3f);

        hintButton.GetComponent<RectTransform>().DOAnchorPosY(100,0.3f);
        levelText.transform.parent.GetComponent<RectTransform>().DOAnchorPosY(100,0.3f).OnComplete(()=>
            {
                shopButton.GetComponent<RectTransform>().DOAnchorPosY(-125,0.6f).SetEase(Ease.OutBack);
               
                strengthRect.DOAnchorPosY(-125,0.6f).SetEase(Ease.OutBack);
                
                backButton.GetComponent<RectTransform>().DOAnchorPosY(-125,0.6f).SetEase(Ease.OutBack);
            });

        // When SetShowArrow(false) has been called, the method stops here, after the widget
        // slides, so the arrow neither fades in nor bounces.
        if (!showArrow)
        {
            return;
        }
        Timer.Schedule(0.3f, ()=>
        {
            arrow.DOFade(1f, 0.45f);
            arrow.gameObject.SetActive(isSuccess);
        },this);
        // This starting scale is the second keyframe of NextAnim, so the first stretch begins from
        // the pose the loop returns to.
        arrow.transform.localScale = new Vector3(0.8f, 1.3f, 0f);
        NextAnim();
    }
    public void Win()
    {
        // The next button does nothing until SetSuccess has marked the level as won.
        if (!isSuccess)
        {
            return;
        }
        SoundHelper.PlaySound("small_game_show");
        var consumeHeart = MonoSingleton<StrengthController>.Instance.GetHeartCount() > 0;
        var isLastLevel = currentLevel == GameData.GetMaxLevelCount();
        if (!isLastLevel)
        {
            GameData.GotoNext(currentLevel, consumeHeart, () =>{
                // The heart is removed at once while its animation plays.
                MonoSingleton<StrengthController>.Instance.RemoveHeart(1);
                strengthView.DoRemoveHeartAnim(arrow.transform.position,() =>
                {
                    SceneNavigator.GoGame(TransitionType.Flash);
                });
            });
            // The next button is made non-interactable so a second press cannot start another
            // transition. OpenNextButton enables it again.
            nextButton.interactable = false;
        }
        else
        {
            // The chapter list gets the current chapter id minus one, so chapter 3 becomes 2.
            // False is passed where the home screen passes true.
            DialogManager.ShowDialog(DialogType.ChapterListDialog, new ChapterListDialogContext(GameData.GetChapterVoByLevel(currentLevel).ChapterId - 1, false, null, -1), DialogShowOption.STACK);
        }
    }


    private void Reset()
    {
        SendReport("level_enter");
        currentLevel = GameData.GetCurrentLevel();
        maxPassLevel = GameData.GetMaxPassedLevel();
        isSuccess = false;
        waitTime = 0f;
        isPlayHint = false;
        if (HintManager.Instance.GetVO(currentLevel) == null) {
            hintButton.gameObject.SetActive (false);
        } else {
            hintButton.gameObject.SetActive (true);
        }
        nextButton.gameObject.SetActive(isSuccess);

        // Reset sets up the level like Start, but fades the arrow to full alpha at zero scale
        // while it stays inactive. It also kills the bounce sequence.
        arrow.DOFade(1f, 0.45f);
        arrow.gameObject.SetActive(isSuccess);
        arrow.transform.localScale = Vector3.zero;
		if (tweener != null) {
			tweener.Kill();
		}

		tweener = null;
        levelText.text = currentLevel <= 0 ? "Guide Level" : $"Level {currentLevel}";
    }

    void OnPauseClicked()
    {
        SoundHelper.PlaySound("button_click");
        var context = new DialogContext("game");
        DialogManager.ShowDialog(DialogType.PauseDialog, context, DialogShowOption.STACK);
    }

    void OnHintClick()
    {
        if (!isSuccess) {
            DialogManager.ShowDialog(DialogType.HintDialog, null, DialogShowOption.STACK);
        }
    }

    void OnBackClick()
    {
        SceneNavigator.GoHome(TransitionType.Flash);
    }

    private void OnShopClick()
    {
        ShopDialog.ShowDialog(ShopType.Coin, null);
    }

    private void NextAnim()
    {
        // The arrow stretches to (1.2, 0.87) and back to (0.8, 1.3) over 0.8 s each and loops
        // without end. The sequence is kept in tweener so Reset can kill it.
        tweener = DOTween.Sequence();
        tweener.Append(arrow.transform.DOScale(new Vector3(1.2f, 0.87f, 0f), 0.8f).SetEase(Ease.OutQuad));
        tweener.Append(arrow.transform.DOScale(new Vector3(0.8f, 1.3f, 0f), 0.8f).SetEase(Ease.InQuad));
        tweener.SetLoops(-1);
    }

    protected void Update()
    {
        // Time.deltaTime follows Time.timeScale, so time spent with a zero time scale does not
        // count toward the 180-second hint. isPlayHint keeps the pulse to once per Start or Reset.
        waitTime += Time.deltaTime;
        if (waitTime >180f && !isPlayHint) {
            OnHintGuideAnim();
            isPlayHint = true;
        }
    }

    public void SetShowArrow(bool isShow)
    {
        showArrow = isShow;
        // Hiding the arrow here covers the case where it is already showing. The flag is only read
        // by later SetSuccess calls.
        arrow.gameObject.SetActive(false);
    }

    private void OnHintGuideAnim() {
        hintGuideSeq = DOTween.Sequence ();
        // The scales swing with shrinking overshoot (1.5, 0.7, 1.3, 0.8, 1.2, 0.9) and settle at 1
        // in about 0.7 s. A 0.7 s pause follows, and the pattern plays twice, about 2.8 s in all.
        hintGuideSeq.Append (hintButton.transform.DOScale (1.5f, 0.12f));
        hintGuideSeq.Append (hintButton.transform.DOScale (0.7f, 0.14f));
        hintGuideSeq.Append (hintButton.transform.DOScale (1.3f, 0.12f));
        hintGuideSeq.Append (hintButton.transform.DOScale (0.8f, 0.11f));
        hintGuideSeq.Append (hintButton.transform.DOScale (1.2f, 0.1f));
        hintGuideSeq.Append (hintButton.transform.DOScale (0.9f, 0.07f));
        hintGuideSeq.Append (hintButton.transform.DOScale (1f, 0.035f));
        hintGuideSeq.AppendInterval (0.7f);
        hintGuideSeq.SetLoops (2);
    }

    private void SendReport(string type)
    {
         // Report.
		var levelIndex = GameData.GetCurrentLevel();
		var coins = GameData.GetUserCoins();
		var hearts = MonoSingleton<StrengthController>.Instance.GetHeartCount();
		// The level is padded to four digits, so level 7 gives "L0007_0007". The value reads
		// coins@hearts, for example "120@3".
		var levelIndexStr = levelIndex.ToString("0000");
		PlatformAPI.ReportEvent(type, "L" + levelIndexStr + "_" + levelIndexStr, string.Format("{0}@{1}", coins, hearts));
    }

    public void OpenNextButton()
    {
        nextButton.interactable = true;
    }
}
