using System.Collections.Generic;
using UnityEngine;

public enum DialogType
{
	Null,
	ShopDialog,
	LoadingDialog,
	HintDialog,
	PauseDialog,
	LevelListDialog,
	ChapterListDialog,
	RateUsDialog,
	RateUsSubmitDialog,
	OpenChapterDialog,
	HeartNotEnoughDialog,
	PayChapterDialog
}

public enum DialogShowOption
{
	// The new dialog opens over the ones already open.
	STACK
}

/// <summary>
/// Dialogs are prefabs under Resources/Dialogs, named after their type.
/// </summary>
public static class DialogManager
{
	private static readonly List<DialogBase> dialogs = new List<DialogBase>();

	public static DialogBase ShowDialog(DialogType type, DialogContext context, DialogShowOption option)
	{
		var dialog = Object.Instantiate(Resources.Load<GameObject>("Dialogs/" + type)).GetComponent<DialogBase>();
		dialogs.Add(dialog);
		dialog.Initialize(context);
		return dialog;
	}

	public static DialogBase GetTopDialog()
	{
		return dialogs.Count > 0 ? dialogs[dialogs.Count - 1] : null;
	}

	public static void Remove(DialogBase dialog)
	{
		dialogs.Remove(dialog);
	}

	/// <summary>
	/// A scene change closes every open dialog, the newest first.
	/// </summary>
	public static void CloseAll()
	{
		for (var i = dialogs.Count - 1; i >= 0; i--)
		{
			dialogs[i].Close();
		}
	}
}
