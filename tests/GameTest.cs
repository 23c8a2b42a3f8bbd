using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a new player on a new device: first scene, frames, then taps.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
		Start();
	}

	/// <summary>
	/// Quits, saving PlayerPrefs as Unity does, and starts the game again on the same device.
	/// </summary>
	protected static void Restart()
	{
		PlayerPrefs.Save();
		Engine.Reset();
		Start();
	}

	private static void Start()
	{
		Device.Start();
		Engine.RunFrames(1);
	}

	protected static string Do(string command)
	{
		return Device.Run(command);
	}

	/// <summary>
	/// What the game prints while the action runs: reported events, opened links.
	/// </summary>
	protected static string Printed(Action action)
	{
		var was = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(was);
		}
		return printed.ToString();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}
}
