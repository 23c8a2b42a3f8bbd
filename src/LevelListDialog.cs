/*
 * Lists up to ten levels of one chapter, marking each as passed, next to unlock or locked against
 * the highest passed level, and flags the level being played. Paid chapters take that level from
 * LevelProgressManager, others from GameData. Picking a level selects its item, masks input and
 * loads the game scene after a heart animation. Closing reopens the chapter list when the dialog
 * came from it.
 */
using Common;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Core.Reg;

public class LevelListDialogContext : DialogContext {
    public int PlayingLevel { get; private set; }
    public ChapterVO ChapterVo { get; private set; }
    public DialogType FromDialog { get; private set; }

    /// <summary>
    /// The default playing level of -1 matches no chapter level, so no item is flagged as playing.
    /// </summary>
    public LevelListDialogContext(ChapterVO chapterVo, DialogType fromDialog = DialogType.Null, int playingLevel = -1):base(null) {
        ChapterVo = chapterVo;
        FromDialog = fromDialog;
        PlayingLevel = playingLevel;
    }
}

public class LevelListDialog : DialogBase<LevelListDialogContext> {
    [SerializeField]
    private List<LevelListItem> items = new List<LevelListItem>();
    [SerializeField]
    private Button closeButton;
    [SerializeField]
    private GameObject raycastMask;
    [SerializeField] private StrengthView strengthView;

    private int maxPassedLevel;

    private int playingLevel = 0;

    private string sceneName;

    private LevelListItem currentPlayingItem;
    public override DialogType DialogType {
        get { return DialogType.PauseDialog; }
    }

    public override void Initialize(DialogContext context) {
        base.Initialize(context);
        sceneName = context.From;
        playingLevel = dialogContext.PlayingLevel;
        raycastMask.gameObject.SetActive(false);
        // A paid chapter's progress is tracked separately from the main level progress.
        if (dialogContext.ChapterVo.ChapterType == ChapterType.NeedBuy) {
            InitPayLevels();
        }
        else {
            InitNormalLevels();
        }

        closeButton.onClick.AddListener(OnCloseClicked);
    }

    protected override void WillClose() {
        foreach (var item in items){
            item.Dispose();
        }
        closeButton.onClick.RemoveAllListeners();
        base.WillClose();
    }

    private void InitNormalLevels() {

        maxPassedLevel = GameData.GetMaxPassedLevel();
        var endLevel = dialogContext.ChapterVo.EndLevel;
        var startLevel = dialogContext.ChapterVo.StartLevel;
        // count is end minus start, so the loop covers the inclusive range: start 11 and end 20
        // give count 9 and ten active items, while end 15 shows items 0-4 and hides 5-9.
        var count = endLevel - startLevel;
        for (var i = 0; i < 10; i++) {
            if (i <= count) {
                items[i].gameObject.SetActive(true);
                var isPlayingLevel = startLevel + i == playingLevel;
                if (isPlayingLevel)
                    currentPlayingItem = items[i];
                // Example with maxPassedLevel 13 and start 11: levels 11-13 are Pass, 14 is
                // Deblocking and 15 onward are Lock.
                if (startLevel + i <= maxPassedLevel)
                    items[i].Init(LevelListItemState.Pass, startLevel + i, GoGameAction, isPlayingLevel);
                else if (startLevel + i == maxPassedLevel + 1)
                    items[i].Init(LevelListItemState.Deblocking, startLevel + i, GoGameAction, isPlayingLevel);
                else
                    items[i].Init(LevelListItemState.Lock, startLevel + i, GoGameAction, isPlayingLevel);
            }
            else {
                items[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same layout as InitNormalLevels; only the source of maxPassedLevel differs.
    /// </summary>
    private void InitPayLevels() {
        maxPassedLevel = LevelProgressManager.GetMaxPassLevelInPayChapter(dialogContext.ChapterVo);
        var endLevel = dialogContext.ChapterVo.EndLevel;
        var startLevel = dialogContext.ChapterVo.StartLevel;
        var count = endLevel - startLevel;
        for (var i = 0; i < 10; i++) {
            if (i <= count) {
                items[i].gameObject.SetActive(true);
                var isPlayingLevel = startLevel + i == playingLevel;
                if (isPlayingLevel)
                    currentPlayingItem = items[i];
                if (startLevel + i <= maxPassedLevel)
                    items[i].Init(LevelListItemState.Pass, startLevel + i, GoGameAction, isPlayingLevel);
                else if (startLevel + i == maxPassedLevel + 1)
                    items[i].Init(LevelListItemState.Deblocking, startLevel + i, GoGameAction, isPlayingLevel);
                else
                    items[i].Init(LevelListItemState.Lock, startLevel + i, GoGameAction, isPlayingLevel);
            }
            else {
                items[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Passed to every item as its click callback. It moves the selection and turns on the raycast
    /// mask to block further taps, and the scene change runs only when the heart animation
    /// completes.
    /// </summary>
    private void GoGameAction(LevelListItem item) {
        if (currentPlayingItem != null)
            currentPlayingItem.SetSelectState(false);
        currentPlayingItem = item;
        raycastMask.gameObject.SetActive(true);
        item.SetSelectState(true);
        strengthView.DoRemoveHeartAnim(item.transform.position, () => {
            SceneNavigator.GoGame(TransitionType.Flash);
        });
    }

    private void OnCloseClicked() {
        SoundHelper.PlaySound("button_click");
        if (dialogContext.FromDialog == DialogType.ChapterListDialog) {
            // Reopens the chapter list on the dialog stack, passing the chapter id minus one and
            // the playing level.
            DialogManager.ShowDialog(DialogType.ChapterListDialog,
                new ChapterListDialogContext(dialogContext.ChapterVo.ChapterId - 1, false, null, playingLevel), DialogShowOption.STACK);
        }
        Close();
    }

    public override void OnEscapeClose()
    {
        base.OnEscapeClose();
        // Escape always reopens the chapter list, unlike the close button, which checks FromDialog
        // first.
        DialogManager.ShowDialog(DialogType.ChapterListDialog,
            new ChapterListDialogContext(dialogContext.ChapterVo.ChapterId - 1, false, null, playingLevel), DialogShowOption.STACK);
    }
}
