/*
 * Finds the hint for a level, which is a price and a list of picture-and-message steps, from a
 * config that is read once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HintStep
{
	public string PicName;
	public string Message;
}

[Serializable]
public class HintVO
{
	public int Level;
	public int Price;
	public List<HintStep> Step;
}

/// <summary>
/// The hints of Resources/Config/hints, by level; not every level has one.
/// </summary>
public class HintManager
{
	public static HintManager Instance { get; } = new HintManager();

	private Dictionary<int, HintVO> hints;

	[Serializable]
	private class HintConfig
	{
		public List<HintVO> hints;
	}

	public HintVO GetVO(int level)
	{
		// The JSON is parsed on the first call only; after that, every lookup uses the dictionary.
		if (hints == null)
		{
			hints = new Dictionary<int, HintVO>();
			foreach (var hint in JsonUtility.FromJson<HintConfig>(Resources.Load<TextAsset>("Config/hints").text).hints)
			{
				// If two hints share a level, the later one in the file replaces the earlier one.
				hints[hint.Level] = hint;
			}
		}
		HintVO vo;
		// If a level has no hint, TryGetValue leaves vo null, and the method returns that null.
		hints.TryGetValue(level, out vo);
		return vo;
	}
}
