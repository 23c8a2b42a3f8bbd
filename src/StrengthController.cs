/*
 * Keeps the player's hearts, up to 10, and gives one back every 15 minutes. The count and the
 * recovery start time are stored in CPlayerPrefs. Init must run once to load both and to start the
 * once-a-second refill coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class StrengthController : MonoSingleton<StrengthController>
{
	private const int heartMaxCount  = 10;
	/// <summary>
	/// This is the interval for regaining one heart.
	/// </summary>
	private TimeSpan unitTimeSpan = new TimeSpan(0, 15, 0);
	
	private int heartCount;
	private DateTime startRecoverTime; 
	
	public int HeartCount { get { return heartCount; } }
	public int HeartMaxCount { get { return heartMaxCount; } }
	public TimeSpan UnitTimeSpan { get { return unitTimeSpan; } }
	public DateTime StartRecoverTime { get { return startRecoverTime; } }

	public  void Init()
	{
		GetHeartCount();
		GetStartRecoverTime();
		StartCoroutine(TimeUpdate());
	}

	public int GetHeartCount()
	{
		// The count is re-read from storage on every call. It defaults to the maximum on first run
		// and is clamped so it never drops below zero.
		heartCount = CPlayerPrefs.GetInt("heart_count", heartMaxCount);
		heartCount = heartCount < 0 ? 0 : heartCount;
		return heartCount;
	}

	public void SetHeartCount(int heartsCount)
	{
		heartCount = heartsCount;
		CPlayerPrefs.SetInt("heart_count", heartCount);
	}

	public int GetMaxHeartCount()
	{
		return heartMaxCount;
	}

	public DateTime GetStartRecoverTime()
	{
		startRecoverTime = CPlayerPrefs.GetDateTime("start_recover_time", DateTime.Now);
		return startRecoverTime;
	}

	public void SetStartRecoverTime(DateTime time)
	{
		startRecoverTime = time;
		CPlayerPrefs.SetDateTime("start_recover_time", time);
	}
	
	public void AddHeart(int addCount = 1)
	{
		var count = GetHeartCount();
		// When already full, the count is left as is. Otherwise it is capped, so 8 + 5 stores 10.
		if (count >= heartMaxCount) return;

		SetHeartCount(Math.Min(count + addCount, heartMaxCount));
	}
	
	/// <summary>
	/// 换出几条命
	/// </summary>
	public bool RemoveHeart(int removeCount = 1)
	{
		var count = GetHeartCount();
		// Leaving a full stock restarts the recovery clock, so the first heart comes back 15
		// minutes after the first one is spent.
		if (count == heartMaxCount)
		{
			SetStartRecoverTime(DateTime.Now);
		}

		// When there are not enough hearts, false is returned and the count is left unchanged.
		if (count < removeCount)
		{
			return false;
		}

		SetHeartCount(count - removeCount);
		
		return true;
	}

	private IEnumerator TimeUpdate()
	{
		while (true)
		{
			if (heartCount < heartMaxCount)
			{
				if ((DateTime.Now - startRecoverTime) > unitTimeSpan)
				{
					// The loop catches up after long absences. The start time moves forward by
					// exactly one unit per heart, so any leftover time carries over. After 40
					// minutes, 2 hearts are added and the start moves 30 minutes, leaving 10
					// minutes counted toward the next heart.
					while ((DateTime.Now - startRecoverTime) > unitTimeSpan && heartCount < heartMaxCount)
					{
						SetStartRecoverTime(startRecoverTime + unitTimeSpan);
						AddHeart(1);
					}
				}
			}
			yield return new WaitForSeconds(1);
		}
	}
}
