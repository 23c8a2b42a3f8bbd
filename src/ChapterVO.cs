using System;
using System.Collections.Generic;

/// <summary>
/// A chapter of levels, StartLevel to EndLevel inclusive; ChapterType holds a ChapterType value.
/// </summary>
[Serializable]
public class ChapterVO
{
	public int ChapterId;
	public int ChapterType;
	public int StartLevel;
	public int EndLevel;
	public int Price;
}

[Serializable]
public class LevelVO
{
	public int Level;
}

public static class ChapterType
{
	public const int Free = 1;
	public const int NeedBuy = 2;
}

public static class CollectionHelper
{
	public static List<TValue> FindAll<TKey, TValue>(Dictionary<TKey, TValue> dictionary, Predicate<TValue> match)
	{
		return new List<TValue>(dictionary.Values).FindAll(match);
	}
}

/// <summary>
/// A paid chapter keeps its own progress, apart from the free levels' max passed level.
/// </summary>
public static class LevelProgressManager
{
	public static int GetMaxPassLevelInPayChapter(ChapterVO chapter)
	{
		return CPlayerPrefs.GetInt("pay_chapter_max_pass_" + chapter.ChapterId, chapter.StartLevel - 1);
	}

	public static void SetMaxPassLevelInPayChapter(ChapterVO chapter, int level)
	{
		CPlayerPrefs.SetInt("pay_chapter_max_pass_" + chapter.ChapterId, level);
	}
}
