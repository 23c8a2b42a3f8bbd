/*
 * Wraps Unity's PlayerPrefs so the game can also store bools, as the ints 1 and 0, and dates, as
 * invariant round-trip text. The other getters, setters and Save pass straight through to
 * PlayerPrefs.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// PlayerPrefs with bools and dates, kept as plain text.
/// </summary>
public static class CPlayerPrefs
{
	public static bool GetBool(string key, bool defaultValue = false)
	{
		// The default is encoded as 1 or 0 too, so a missing key gives defaultValue back, and any
		// nonzero stored int reads as true.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static DateTime GetDateTime(string key, DateTime defaultValue)
	{
		var value = PlayerPrefs.GetString(key, "");
		// A missing key reads back as "" and gives defaultValue; otherwise RoundtripKind keeps the
		// Local, Utc or Unspecified kind that the "o" format wrote.
		return value == "" ? defaultValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}

	public static void SetDateTime(string key, DateTime value)
	{
		PlayerPrefs.SetString(key, value.ToString("o", CultureInfo.InvariantCulture));
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
