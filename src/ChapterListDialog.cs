/*
 * Lists the chapters from GameData on a fixed set of buttons and labels, marking each chapter
 * locked or open. Tapping a locked chapter stacks the unlock dialog over this one, which stays
 * open. Tapping an open chapter stacks that chapter's level list and closes this dialog, which
 * runs the context's OnClose callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry a chapter: an open one shows its level list, a locked one OpenChapterDialog.
/// </summary>
public class ChapterListDialog : DialogBase<ChapterListDialogContext>
{
	[SerializeField]
	private List<Button> chapterButtons;
	[SerializeField]
	private List<Text> chapterTexts;
	[SerializeField]
	private Button closeButton;

	private List<ChapterVO> chapters;

	public override DialogType DialogType
	{
		get { return DialogType.ChapterListDialog; }
	}

	public override void Initialize(DialogContext context)
	{
		base.Initialize(context);
		// Copied into a list so that index i pairs chapter i with button i and text i.
		chapters = new List<ChapterVO>(GameData.ChaptersVos.Values);
		RefreshChapterList();
		for (var i = 0; i < chapters.Count; i++)
		{
			var chapter = chapters[i];
			// chapter is declared inside the loop, so each listener captures its own chapter
			// rather than the last one.
			chapterButtons[i].onClick.AddListener(() => OnChapterClicked(chapter));
		}
		closeButton.onClick.AddListener(Close);
	}

	/// <summary>
	/// Order: the listeners come off, base removes the dialog from DialogManager, and only then is
	/// the context's close callback run.
	/// </summary>
	protected override void WillClose()
	{
		foreach (var button in chapterButtons)
		{
			button.onClick.RemoveAllListeners();
		}
		closeButton.onClick.RemoveAllListeners();
		base.WillClose();
		dialogContext.OnClose?.Invoke();
	}

	private void RefreshChapterList()
	{
		for (var i = 0; i < chapterButtons.Count; i++)
		{
			// Surplus slots are hidden; with 5 buttons and 3 chapters, slots 0 to 2 are shown and
			// slots 3 and 4 are hidden.
			chapterButtons[i].gameObject.SetActive(i < chapters.Count);
			chapterTexts[i].gameObject.SetActive(i < chapters.Count);
			if (i < chapters.Count)
			{
				var isOpen = GameData.IsChapterOpen(chapters[i]);
				chapterTexts[i].text = string.Format("Chapter {0}{1}", chapters[i].ChapterId, isOpen ? "" : " (locked)");
			}
		}
	}

	private void OnChapterClicked(ChapterVO chapter)
	{
		SoundHelper.PlaySound("button_click");
		if (!GameData.IsChapterOpen(chapter))
		{
			// RefreshChapterList is handed to the unlock dialog, and the early return leaves this
			// list open beneath it.
			DialogManager.ShowDialog(DialogType.OpenChapterDialog, new OpenChapterDialogContext(chapter, RefreshChapterList), DialogShowOption.STACK);
			return;
		}
		DialogManager.ShowDialog(DialogType.LevelListDialog, new LevelListDialogContext(chapter, DialogType.ChapterListDialog, dialogContext.PlayingLevel), DialogShowOption.STACK);
		Close();
	}
}
