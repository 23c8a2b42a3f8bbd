/*
 * Explains why a locked chapter cannot be entered. A paid chapter offers a coin purchase, while
 * any other chapter names the last level of the previous chapter, which must be passed first.
 * Initialize picks the view and picture, wires the buttons and reports try_open. Buying checks
 * coins and asks GameData to unlock, deducting coins only on success, then runs the refresh
 * callback and closes.
 */
using System;
using Common;
using Core.Reg;
using UnityEngine;
using UnityEngine.UI;

public class OpenChapterDialogContext : DialogContext
{
    public ChapterVO Vo { get; private set; }
    public DialogType FromDialog { get; private set; }

    /// <summary>
    /// May be null; after a purchase attempt it is invoked with a null-conditional call.
    /// </summary>
    public System.Action RefreshChapterList { get; private set; }
    
    public OpenChapterDialogContext(ChapterVO vo, System.Action refreshChapterList ,DialogType fromDialog=DialogType.Null):base(null)
    {
        FromDialog = fromDialog;
        Vo = vo;
        RefreshChapterList = refreshChapterList;
    }
}

public class OpenChapterDialog : DialogBase<OpenChapterDialogContext>
{
    [Header("Pay")]
    [SerializeField] private GameObject payView;
    [SerializeField] private Text payLevelToast;
    [SerializeField] private Image payPic;
    [SerializeField] private Button unBuyButton;
    [SerializeField] private Button buyButton;
    [SerializeField] private Button payCloseButton;
    [Header("Normal")]
    [SerializeField] private GameObject normalView;
    [SerializeField] private Text normalLevelToast;
    [SerializeField] private Image normalPic;
    [SerializeField] private Button normalCloseBtn;

    [SerializeField] private Sprite[] itemSprites;

    private ChapterVO vo;
    private int chapterId = 0;

    public override DialogType DialogType
    {
        get { return DialogType.OpenChapterDialog; }
    }

    public override void Initialize(DialogContext context)
    {
        base.Initialize(context);
        vo = dialogContext.Vo;
        chapterId = vo.ChapterId;
        // A paid chapter shows a price; any other type shows the level that must be passed.
        if (vo.ChapterType == ChapterType.NeedBuy)
        {
            // The picture index is ChapterId-1, capped at the last sprite: with 3 sprites, chapter
            // 5 uses index 2 and chapter 2 uses index 1.
            payPic.sprite = itemSprites[vo.ChapterId - 1 > itemSprites.Length - 1 ? itemSprites.Length - 1 : vo.ChapterId - 1];
            ShowPrice(vo.Price);
        }
        else
        {
            normalPic.sprite = itemSprites[vo.ChapterId - 1 > itemSprites.Length - 1 ? itemSprites.Length - 1 : vo.ChapterId - 1];
            // The required level is the EndLevel of the chapter whose id is one less than this
            // chapter's.
            ShowLevel(GameData.GetChapterVoById(vo.ChapterId - 1).EndLevel);
        }

        buyButton.onClick.AddListener(OnClickBuyButton);
        unBuyButton.onClick.AddListener(OnClickCloseBtn);
        payCloseButton.onClick.AddListener(OnClickCloseBtn);
        normalCloseBtn.onClick.AddListener(OnClickCloseBtn);
        SendReport(chapterId, "try_open");
    }

    /// <summary>
    /// Button listeners are removed on destroy, not in WillClose.
    /// </summary>
    private void OnDestroy()
    {
        buyButton.onClick.RemoveAllListeners();
        unBuyButton.onClick.RemoveAllListeners();
        payCloseButton.onClick.RemoveAllListeners();
        normalCloseBtn.onClick.RemoveAllListeners();
    }

    private void ShowPrice(float price)
    {
        payView.gameObject.SetActive(true);
        payLevelToast.text = string.Format("Would you like to buy this chapter with the {0} coins?", price);
    }

    private void ShowLevel(int level)
    {
        normalView.gameObject.SetActive(true);
        normalLevelToast.text = string.Format("You need pass level {0} \nto unlock this level", level);
    }

    private void OnClickCloseBtn()
    {
        normalCloseBtn.enabled = false;
        Close();
    }

    private void OnClickBuyButton()
    {
        if (GameData.GetUserCoins() < vo.Price)
        {
            ShopDialog.ShowDialog(ShopType.Coin);
            SendReport(chapterId, "coin_not_enough");
            return;
        }
        // Coins are deducted only when the unlock succeeds; the refresh callback and Close run
        // whether or not it succeeds.
        if(GameData.TryUnLockChapter(vo.ChapterId))
        {
            GameData.AddUserCoins(-vo.Price);
            SendReport(chapterId, "buy_succeed");
        }
        else
        {
            SendReport(chapterId, "buy_fail");
        }
        dialogContext.RefreshChapterList?.Invoke();
        Close();
    }

    /// <summary>
    /// 埋点上报
    /// </summary>
    /// <param name="chapter">关卡</param>
    /// <param name="type">类型</param>
    void SendReport(int chapter, string type)
    {
        // Reported with label "chapter_<id>_<type>" and value "maxPassedLevel@coins@hearts".
        int level = GameData.GetMaxPassedLevel();
        int coins = GameData.GetUserCoins();
        int heartCount = MonoSingleton<StrengthController>.Instance.GetHeartCount();
        PlatformAPI.ReportEvent("unlock_chapter", string.Format("chapter_{0}_{1}", chapter, type),
            string.Format("{0}@{1}@{2}", level, coins, heartCount));
    }
}
