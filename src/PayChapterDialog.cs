/*
 * Shows one paid chapter, picked by its position among the paid chapters only, with its level
 * range. Play stacks the unlock dialog while the chapter is not bought and leaves this dialog
 * open. Once it is bought, Play stacks the chapter's level list and closes this dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The paid chapter at the context's index: play shows its levels once bought, else the offer to
/// buy it.
/// </summary>
public class PayChapterDialog : DialogBase<PayChapterDialogContext>
{
	[SerializeField]
	private Text chapterText;
	[SerializeField]
	private Button playButton;
	[SerializeField]
	private Button closeButton;

	private ChapterVO chapter;

	public override DialogType DialogType
	{
		get { return DialogType.PayChapterDialog; }
	}

	public override void Initialize(DialogContext context)
	{
		base.Initialize(context);
		// The index counts only chapters of type NeedBuy, in the order that Dictionary.Values
		// gives them: index 1 is the second paid chapter, whatever its ChapterId is. An index past
		// the end throws.
		chapter = CollectionHelper.FindAll<int, ChapterVO>(GameData.ChaptersVos, x => x.ChapterType == ChapterType.NeedBuy)[dialogContext.PayChapterIndex];
		chapterText.text = string.Format("Chapter {0}: levels {1} to {2}", chapter.ChapterId, chapter.StartLevel, chapter.EndLevel);
		playButton.onClick.AddListener(OnPlayClicked);
		closeButton.onClick.AddListener(Close);
	}

	protected override void WillClose()
	{
		playButton.onClick.RemoveAllListeners();
		closeButton.onClick.RemoveAllListeners();
		base.WillClose();
	}

	private void OnPlayClicked()
	{
		SoundHelper.PlaySound("button_click");
		// The bought flag is checked again on each tap, so a purchase made in a stacked dialog
		// takes effect without reopening this one.
		if (!GameData.IsChapterOpen(chapter))
		{
			DialogManager.ShowDialog(DialogType.OpenChapterDialog, new OpenChapterDialogContext(chapter, null), DialogShowOption.STACK);
			return;
		}
		DialogManager.ShowDialog(DialogType.LevelListDialog, new LevelListDialogContext(chapter), DialogShowOption.STACK);
		Close();
	}
}
