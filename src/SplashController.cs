/*
 * First scene. It disables multi-touch, starts the platform layer and hides its splash, creates
 * persistent prefabs that survive scene loads, loads game data and then opens the home scene.
 */
using Core.Activity;
using Core.Data;
using Core.Events;
using Core.Reg;
using UnityEngine;

public class SplashController : SceneBaseController
{
	[SerializeField]
	private GameObject[] dontDestroyObjects;

	private void Start()
	{
		Input.multiTouchEnabled = false;
		PlatformAPI.Initialize();
		PlatformAPI.HidePlatformSplash();
		Startup();
	}

	private void Startup()
	{
		if (dontDestroyObjects != null) {
			foreach (var v in dontDestroyObjects) {
				DontDestroyOnLoad (Instantiate (v));
			}
		}
		// GameData.Init runs before the move to home, because the home controller reads levels and
		// coins from GameData during Initialize.
		GameData.Init();
		SceneNavigator.GoHome(TransitionType.Flash);
	}
	
	protected override void GoBack()
	{
	}
}
