using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chapters and levels from Resources/Config/chapters; coins, the current level and progress are
/// saved through CPlayerPrefs.
/// </summary>
public static class GameData
{
	public static Dictionary<int, ChapterVO> ChaptersVos = new Dictionary<int, ChapterVO>();
	public static Dictionary<int, GameObject> levelDics = new Dictionary<int, GameObject>();
	public static Dictionary<int, AssetBundle> assetBundleDics = new Dictionary<int, AssetBundle>();
	private static Dictionary<int, LevelVO> levelVos = new Dictionary<int, LevelVO>();

	[Serializable]
	private class ChapterConfig
	{
		public List<ChapterVO> chapters;
	}

	public static void Init()
	{
		var config = JsonUtility.FromJson<ChapterConfig>(Resources.Load<TextAsset>("Config/chapters").text);
		ChaptersVos.Clear();
		levelVos.Clear();
		foreach (var chapter in config.chapters)
		{
			ChaptersVos[chapter.ChapterId] = chapter;
			for (var level = chapter.StartLevel; level <= chapter.EndLevel; level++)
			{
				levelVos[level] = new LevelVO { Level = level };
			}
		}
		MonoSingleton<StrengthController>.Instance.Init();
	}

	public static int GetUserCoins()
	{
		return CPlayerPrefs.GetInt("user_coins", 0);
	}

	public static void AddUserCoins(int coins)
	{
		CPlayerPrefs.SetInt("user_coins", GetUserCoins() + coins);
		CPlayerPrefs.Save();
		UpdateUserCoins();
	}

	public static void UpdateUserCoins()
	{
		MonoSingleton<CoinManager>.Instance.ShowCoins(GetUserCoins());
	}

	public static int GetCurrentLevel()
	{
		return CPlayerPrefs.GetInt("current_level", 1);
	}

	public static void SetCurrentLevel(int level)
	{
		CPlayerPrefs.SetInt("current_level", level);
	}

	public static int GetMaxPassedLevel()
	{
		return CPlayerPrefs.GetInt("max_passed_level", 0);
	}

	public static int GetMaxLevelCount()
	{
		var max = 0;
		foreach (var chapter in ChaptersVos.Values)
		{
			max = Mathf.Max(max, chapter.EndLevel);
		}
		return max;
	}

	public static LevelVO GetLevelVoByLevel(int level)
	{
		return levelVos[level];
	}

	public static ChapterVO GetChapterVoByLevel(int level)
	{
		foreach (var chapter in ChaptersVos.Values)
		{
			if (level >= chapter.StartLevel && level <= chapter.EndLevel)
			{
				return chapter;
			}
		}
		return null;
	}

	public static ChapterVO GetChapterVoById(int chapterId)
	{
		return ChaptersVos[chapterId];
	}

	/// <summary>
	/// A free chapter opens once the level before it is passed; a paid one once it is bought.
	/// </summary>
	public static bool IsChapterOpen(ChapterVO chapter)
	{
		if (chapter.ChapterType == ChapterType.NeedBuy)
		{
			return CPlayerPrefs.GetBool("chapter_bought_" + chapter.ChapterId);
		}
		return chapter.StartLevel <= GetMaxPassedLevel() + 1;
	}

	/// <summary>
	/// Records a pass: a free level raises the max passed level, a paid chapter's level its own
	/// progress. save writes the progress out at once.
	/// </summary>
	public static void Win(int level, bool save, Action callback)
	{
		var chapter = GetChapterVoByLevel(level);
		if (chapter.ChapterType == ChapterType.NeedBuy)
		{
			if (level > LevelProgressManager.GetMaxPassLevelInPayChapter(chapter))
			{
				LevelProgressManager.SetMaxPassLevelInPayChapter(chapter, level);
			}
		}
		else if (level > GetMaxPassedLevel())
		{
			CPlayerPrefs.SetInt("max_passed_level", level);
		}
		if (save)
		{
			CPlayerPrefs.Save();
		}
		callback?.Invoke();
	}

	/// <summary>
	/// With a heart the next level becomes current and the callback runs; a next level in a paid
	/// chapter not bought opens OpenChapterDialog, and no heart opens HeartNotEnoughDialog.
	/// </summary>
	public static void GotoNext(int level, bool hasHeart, Action callback)
	{
		var nextChapter = GetChapterVoByLevel(level + 1);
		if (!IsChapterOpen(nextChapter))
		{
			DialogManager.ShowDialog(DialogType.OpenChapterDialog, new OpenChapterDialogContext(nextChapter, null), DialogShowOption.STACK);
			return;
		}
		if (!hasHeart)
		{
			DialogManager.ShowDialog(DialogType.HeartNotEnoughDialog, new HeartNotEnoughDialogContext(level), DialogShowOption.STACK);
			return;
		}
		SetCurrentLevel(level + 1);
		callback?.Invoke();
	}

	/// <summary>
	/// Buys a paid chapter not yet bought; false for a free or an already bought one.
	/// </summary>
	public static bool TryUnLockChapter(int chapterId)
	{
		var chapter = GetChapterVoById(chapterId);
		if (chapter.ChapterType != ChapterType.NeedBuy || IsChapterOpen(chapter))
		{
			return false;
		}
		CPlayerPrefs.SetBool("chapter_bought_" + chapterId, true);
		CPlayerPrefs.Save();
		return true;
	}
}
