/*
 * Shows a level's hint as a pager of step items built from the level's HintVO. The hint stays
 * locked behind a coin purchase unless saved progress shows it was already bought. Initialize
 * reads the level, price and saved unlock count, then wires the buttons and reward-ad events,
 * builds one item per step and opens page 1. WillClose must remove the ad listeners and destroy
 * the textures decoded here. Unlock progress lives under one preference key as comma-separated
 * "level_step" pairs, and a rewarded video pays a fixed coin amount once its close event follows a
 * reward event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Common;
using Core.Reg;
using System;

public class HintDialog : DialogBase<HintDialogContext>
{
    [SerializeField]
    private HintDialogItem _itemPre;
    [SerializeField]
    private RectTransform itemParent;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Button nextStepBtn;
    [SerializeField]
    private Button lastStepBtn;
    [SerializeField]
    private Texture defaultTexture;
    [SerializeField]
    private CanvasGroup NotOwned;
    [SerializeField]
    private CanvasGroup ItemParent;
    [SerializeField]
    private Button buyHintBtn;
    [SerializeField]
    private Text hintPriceText;

    [Header("Ad")]
    private bool isVideoRewarded = false;  //限定特殊场景需要强制看视频  过程中叉掉视频回调不会游走得到奖励 
    [SerializeField] Button videoButton;
    [SerializeField] private GameObject videoIcon;
    [SerializeField] private GameObject videoLoading;

    private List<HintDialogItem> items;
    /// <summary>
    /// Textures decoded by GetTextureWithName; this dialog creates them and destroys them in
    /// WillClose, while defaultTexture is never added here.
    /// </summary>
    private List<Texture> textures = new List<Texture>();
    private HintVO hintVO;
    private int currentLevel;
    /// <summary>
    /// 1-based index of the visible page, so page n shows items[n-1]; 0 means no page has been
    /// shown yet.
    /// </summary>
    private int currentStep;
    /// <summary>
    /// Number of unlocked steps read from saved progress; 0 means the hint is not bought, and
    /// buying sets it to items.Count.
    /// </summary>
    private int unlockStep;
    private int hintPrice;
    private const int adFreeCoins = 15; //看广告得到的金币

    public override DialogType DialogType
    {
        get { return DialogType.HintDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        SendReport("show");
        // Without a context the level comes from GameData; otherwise it is taken from the typed
        // dialog context.
        if(context == null)
            currentLevel = GameData.GetCurrentLevel();
        else
            currentLevel = dialogContext.CurrentLevel;
        hintVO = HintManager.Instance.GetVO(currentLevel);
        hintPrice = hintVO.Price;
        hintPriceText.text = hintPrice.ToString();
        unlockStep = CheckUnlockHint();
        AddEvents();
        InitItems();
        InitAdInfo();

        ChangePage(1);
    }

    protected override void WillClose()
    {
        // Removed here so that later ad load, reward or close events do not call back into this
        // closed dialog.
        AppRewardAd.AddCoins.OnVideoLoaded.RemoveListener(OnVideoLoaded);
        AppRewardAd.AddCoins.OnVideoRewarded.RemoveListener(OnVideoRewarded);
        AppRewardAd.AddCoins.OnVideoClosed.RemoveListener(OnVideoClosed);

        base.WillClose();
        RemoveEvents();
        foreach (var texture in textures)
            Destroy(texture);
    }

    private void AddEvents()
    {
        closeBtn.onClick.AddListener(OnClickCloseBtn);
        nextStepBtn.onClick.AddListener(OnClickNextBtn);
        lastStepBtn.onClick.AddListener(OnClickLastBtn);
        buyHintBtn.onClick.AddListener(OnClickBuyBtn);
        videoButton.onClick.AddListener(OnVideoClick);
    }

    private void RemoveEvents()
    {
        closeBtn.onClick.RemoveAllListeners();
        nextStepBtn.onClick.RemoveAllListeners();
        lastStepBtn.onClick.RemoveAllListeners();
        buyHintBtn.onClick.RemoveAllListeners();
        videoButton.onClick.RemoveAllListeners();
    }

    private void InitItems()
    {
        items = new List<HintDialogItem>();
        // A locked hint shows the not-owned panel and buy button and hides the item container;
        // items are still built below, so buying only has to toggle visibility.
        if (unlockStep == 0)
        {
            NotOwned.gameObject.SetActive(true);
            buyHintBtn.gameObject.SetActive(true);
            itemParent.gameObject.SetActive(false);
        }
        else
        {
            NotOwned.gameObject.SetActive(false);
            buyHintBtn.gameObject.SetActive(false);
            itemParent.gameObject.SetActive(true);
        }

        // One item per hint step, in step order; textures are decoded up front for every step.
        for (var i = 0; i < hintVO.Step.Count; i++)
        {
            var item = Instantiate(_itemPre, itemParent);
            item.SetData(GetTextureWithName(hintVO.Step[i].PicName), hintVO.Step[i].Message);
            items.Add(item);
        }
    }

    // ad
    private void InitAdInfo()
    {
        AppRewardAd.AddCoins.OnVideoLoaded.AddListener(OnVideoLoaded);
        AppRewardAd.AddCoins.OnVideoRewarded.AddListener(OnVideoRewarded);
        AppRewardAd.AddCoins.OnVideoClosed.AddListener(OnVideoClosed);

        RefreshAdState();
    }

    private void RefreshAdState()
    {
        bool videoLoadedWhenShow = AppRewardAd.AddCoins.IsLoadedWhenShow();
        videoButton.interactable = videoLoadedWhenShow;
        videoIcon.gameObject.SetActive(videoLoadedWhenShow);
        videoLoading.gameObject.SetActive(!videoLoadedWhenShow);
        // With no ad ready the button is disabled, the loading indicator shows and a load is
        // requested; OnVideoLoaded re-enables the button later.
        if (!videoLoadedWhenShow){
            AppRewardAd.AddCoins.LoadAd();
        }
    }
    
    Texture GetTextureWithName(string name)
    {
        // The image's raw bytes are stored as a TextAsset under Texture/Hint/<name>; a missing
        // asset falls back to the shared default texture.
        var textAsset = Resources.Load<TextAsset>("Texture/Hint/" + name);

        if (textAsset == null)
        {
            return defaultTexture;
        }

        // A 1x1 placeholder that LoadImage replaces with the decoded image's size and pixels.
        var tex = new Texture2D(1, 1);
        tex.LoadImage(textAsset.bytes);
        textures.Add(tex);
        return tex;
    }

    private void OnClickCloseBtn()
    {
        Close();
    }

    private void OnClickBuyBtn()
    {
        // With too few coins nothing is deducted; the coin shop opens and a buy_fail event is
        // reported.
        if (GameData.GetUserCoins() < hintPrice)
        {
            ShopDialog.ShowDialog(ShopType.Coin);
            SendReport("buy_fail");
            return;
        }
        GameData.AddUserCoins(-hintPrice);
        itemParent.gameObject.SetActive(true);
        NotOwned.gameObject.SetActive(false);
        buyHintBtn.gameObject.SetActive(false);
        // Buying unlocks every step at once. ChangePage(1) then re-evaluates the next button,
        // which depends on unlockStep, even when page 1 is already showing.
        SaveUnlockProgress(items.Count);
        unlockStep = items.Count;
        ChangePage(1);
        SendReport("buy");
    }

    /// <summary>
    /// 检查解锁进度
    /// </summary>
    int CheckUnlockHint()
    {
        // Example: stored "0_0,3_2,7_5" with currentLevel 7 matches "7_5" and returns 5. The
        // trailing underscore in the prefix keeps level 1 from matching "12_4".
        var playerPrefsStr = CPlayerPrefs.GetString("hint_progress", "0_0");
        string[] hintProgress = playerPrefsStr.Split(',');
        foreach (var hint in hintProgress)
        {
            if (hint.StartsWith(currentLevel + "_"))
            {
                string[] temp = hint.Split('_');
                // int.Parse throws if the stored step part is not an integer.
                return int.Parse(temp[1]);
            }
        }
        return 0;
    }

    /// <summary>
    /// 保存当前解锁进度
    /// </summary>
    void SaveUnlockProgress(int step)
    {
        var playerPrefsStr = CPlayerPrefs.GetString("hint_progress", "0_0");
        string[] hintProgress = playerPrefsStr.Split(',');
        for (var i = 0; i < hintProgress.Length; i++)
        {
            // An existing entry for the level is rewritten in place; otherwise a new pair is
            // appended, e.g. "0_0" with level 4 and step 6 becomes "0_0,4_6".
            if (hintProgress[i].StartsWith(currentLevel + "_"))
            {
                hintProgress[i] = string.Format("{0}_{1}", currentLevel, step);
                playerPrefsStr = string.Join(",", hintProgress);
                CPlayerPrefs.SetString("hint_progress", playerPrefsStr);
                CPlayerPrefs.Save();
                return;
            }
        }
        playerPrefsStr += (string.Format(",{0}_{1}", currentLevel, step));
        CPlayerPrefs.SetString("hint_progress", playerPrefsStr);
        CPlayerPrefs.Save();
    }

    private void OnClickNextBtn()
    {
        // Ignored on the last page; ChangePage also clamps, so step never exceeds items.Count.
        if (currentStep == items.Count)
        {
            return;
        }
        ChangePage(currentStep + 1);
    }

    private void OnClickLastBtn()
    {
        if (currentStep == 0)
        {
            return;
        }
        ChangePage(currentStep - 1);
    }

    private void ChangePage(int step)
    {
        // Keeps the page within 1..items.Count. The next button stays hidden on the last page and
        // on every page while the hint is locked, so locked players cannot page forward.
        step = Mathf.Clamp(step, 1, items.Count);
        lastStepBtn.gameObject.SetActive(step > 1);
        nextStepBtn.gameObject.SetActive(unlockStep > 0 && step < items.Count);
        // Re-selecting the current page only refreshes the buttons above.
        if (currentStep == step)
        {
            return;
        }
        // On the first call currentStep is 0, so there is no previous item to hide.
        if (currentStep > 0)
        {
            items[currentStep - 1].Hide();
        }
        items[step - 1].Show();
        currentStep = step;
    }

    // 视频按钮点击
    public void OnVideoClick()
    {
        if (AppRewardAd.AddCoins.IsLoadedWhenShow()){
            AppRewardAd.AddCoins.ShowAd();
        }
    }
    
    /// <summary>
    /// 上报埋点
    /// </summary>
    void SendReport(string type)
    {
        var level = GameData.GetCurrentLevel();
        int coins = GameData.GetUserCoins();
        int heartCount = MonoSingleton<StrengthController>.Instance.GetHeartCount();
        // Level padded to four digits, e.g. 7 gives label "L0007_0007" and value
        // "coins@hearts@type".
        var levelStr = level.ToString("0000");
        PlatformAPI.ReportEvent("hint_dialog", "L" + levelStr + "_" + levelStr,
            string.Format("{0}@{1}@{2}", coins, heartCount, type));
    }

    private void OnVideoLoaded()
    {
        videoButton.interactable = true;
        videoIcon.gameObject.SetActive(true);
        videoLoading.gameObject.SetActive(false);
    }

    private void OnVideoRewarded()
    {
        isVideoRewarded = true;
    }

    /// <summary>
    /// Coins are granted on close, not on reward, and the flag is cleared first so one reward pays
    /// once. RefreshAdState then requests a new ad if none is loaded.
    /// </summary>
    private void OnVideoClosed()
    {
        if (isVideoRewarded)
        {
            isVideoRewarded = false;
            GameData.AddUserCoins(adFreeCoins);
            AddCreditsAction.AddCredits(adFreeCoins, MonoSingleton<CoinManager>.Instance.GetIcon(), Vector3.zero);
        }
        RefreshAdState();
    }
}
