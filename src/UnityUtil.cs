using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class UnityUtil
{
	/// <summary>
	/// Instantiates the prefab at path, or the one at defaultPath where path has none.
	/// </summary>
	public static T Instantiate<T>(string path, string defaultPath) where T : UnityEngine.Object
	{
		var prefab = Resources.Load<T>(path);
		if (prefab == null)
		{
			prefab = Resources.Load<T>(defaultPath);
		}
		return UnityEngine.Object.Instantiate(prefab);
	}

	public static void SetAlpha(Image image, float alpha)
	{
		var color = image.color;
		color.a = alpha;
		image.color = color;
	}
}

public static class Timer
{
	/// <summary>
	/// Runs the action after the delay, unless the owner is destroyed first.
	/// </summary>
	public static void Schedule(float delay, Action action, MonoBehaviour owner)
	{
		owner.StartCoroutine(Run(delay, action));
	}

	private static IEnumerator Run(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action();
	}
}
