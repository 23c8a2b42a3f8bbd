using UnityEngine;
using UnityEngine.SceneManagement;

public enum TransitionType
{
	Flash
}

/// <summary>
/// Each scene is named after its controller.
/// </summary>
public static class SceneNavigator
{
	private static SceneBaseController current;

	public static void GoHome(TransitionType transition)
	{
		Go<HomeController>();
	}

	public static void GoGame(TransitionType transition)
	{
		Go<GameController>();
	}

	private static void Go<T>() where T : SceneBaseController
	{
		// Disposed even when already destroyed, so its event listeners never outlive it.
		if (!ReferenceEquals(current, null))
		{
			current.Dispose();
		}
		DialogManager.CloseAll();
		SceneManager.LoadScene(typeof(T).Name);
		current = Object.FindObjectOfType<T>();
		current.Initialize(new SceneContext());
	}
}
