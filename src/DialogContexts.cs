using System;

public class HintDialogContext : DialogContext
{
	public int CurrentLevel { get; private set; }

	public HintDialogContext(int currentLevel) : base(null)
	{
		CurrentLevel = currentLevel;
	}
}

/// <summary>
/// ChapterIndex is zero-based; OnClose runs when the chapter list closes, and PlayingLevel is -1
/// when no level is in progress.
/// </summary>
public class ChapterListDialogContext : DialogContext
{
	public int ChapterIndex { get; private set; }
	public bool FromHome { get; private set; }
	public Action OnClose { get; private set; }
	public int PlayingLevel { get; private set; }

	public ChapterListDialogContext(int chapterIndex, bool fromHome, Action onClose, int playingLevel) : base(null)
	{
		ChapterIndex = chapterIndex;
		FromHome = fromHome;
		OnClose = onClose;
		PlayingLevel = playingLevel;
	}
}

public class HeartNotEnoughDialogContext : DialogContext
{
	public int Level { get; private set; }

	public HeartNotEnoughDialogContext(int level) : base(null)
	{
		Level = level;
	}
}

/// <summary>
/// PayChapterIndex counts the paid chapters only, from zero.
/// </summary>
public class PayChapterDialogContext : DialogContext
{
	public int PayChapterIndex { get; private set; }

	public PayChapterDialogContext(int payChapterIndex) : base(null)
	{
		PayChapterIndex = payChapterIndex;
	}
}
