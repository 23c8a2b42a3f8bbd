/*
 * Runs the game scene. Initialize listens for the next-level and win events, refreshes the coin
 * total and builds the current level's view inside levelViewContainer. Level prefabs come from
 * per-chapter asset bundles. GameData.assetBundleDics caches the loaded bundles by chapter index,
 * and GameData.levelDics caches the prefabs by level id. A win is passed on to the HUD, and going
 * back returns to the home scene.
 */
using Core.Events;
using Core.Reg;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameController: SceneBaseController
{
	[SerializeField]
	private RectTransform levelViewContainer;
	[SerializeField]
	private GameHUD hud;

	private GameObject levelView;
	private int currentLevelOrder;
	private LevelVO currentLevelVo;

	public override void Initialize(SceneContext context)
	{
		base.Initialize(context);
		EventDispatcher.AddEventListener(AppEventType.ENTER_NEXT_LEVEL, EnterNextLevel);
		EventDispatcher.AddEventListener(AppEventType.GAME_WIN, GameWin);
		GameData.GetUserCoins();
		GameData.UpdateUserCoins();
		EnterLevel();
	}

	public override void Dispose()
	{
		// Listeners are removed before base.Dispose, so no event can reach a controller that is
		// being torn down.
		EventDispatcher.RemoveEventListener(AppEventType.ENTER_NEXT_LEVEL, EnterNextLevel);
		EventDispatcher.RemoveEventListener(AppEventType.GAME_WIN, GameWin);
		base.Dispose();
	}

	private void EnterLevel()
	{
		
        // Each entry destroys the previous level view, so only one level is ever under the
        // container.
        if (null != levelView)
        {
            Destroy(levelView.gameObject);
            levelView = null;
        }
        
		currentLevelOrder = GameData.GetCurrentLevel();
		currentLevelVo = GameData.GetLevelVoByLevel(currentLevelOrder);
		levelView = InstantiateView(currentLevelVo.Level);
		levelView.transform.SetParent(levelViewContainer, false);
	}

	private GameObject InstantiateLevelView(int levelId, int defaultLevelId = 101)
	{
		return UnityUtil.Instantiate<GameObject>(string.Format("Scenes/Level_{0}", levelId), string.Format("Scenes/Level_{0}", defaultLevelId));
	}

	private GameObject InstantiateView(int levelId, int defaultLevelId = 101)
	{
		// The prefab cache is checked first, so a level already seen is only instantiated again
		// and no bundle is touched.
		if (GameData.levelDics.ContainsKey(levelId)) 
		{
			return Instantiate(GameData.levelDics[levelId]);
		}
		// The chapter is the level id divided by ten, for example 57 / 10 = 5. Level ids 1002 and
		// 1003 are sent to chapter 0, and 1004 is sent to chapter 2.
		var chapterIndex = levelId/10;
		if (levelId == 1002 || levelId == 1003) 
		{
			chapterIndex = 0;
		}

		if (levelId == 1004) {
			chapterIndex = 2;
		}
		if (GameData.assetBundleDics.ContainsKey (chapterIndex))
		{
			var levelObj = GameData.assetBundleDics[chapterIndex].LoadAsset<GameObject>(string.Format("Level_{0}", levelId));
		    
		    GameData.levelDics.Add(levelId,levelObj);
			return Instantiate(GameData.levelDics[levelId]);
		}
		// Entering level 1 with a highest passed level below 2 unloads every bundle together with
		// the objects loaded from them, and empties the bundle cache before the load below.
		if (levelId == 1 && GameData.GetMaxPassedLevel() < 2) 
		{
			AssetBundle.UnloadAllAssetBundles (true);
			GameData.assetBundleDics.Clear ();
		}
        // The bundle file is StreamingAssets/AssetBundles/chapter_{n}.assetbundle. It is stored by
        // chapter so that later levels of the same chapter take the cached branch above.
        var assetBundle = AssetBundle.LoadFromFile (Application.streamingAssetsPath +string.Format("/AssetBundles/chapter_{0}.assetbundle", chapterIndex));
        var levelObject = assetBundle.LoadAsset<GameObject>(string.Format("Level_{0}", levelId));
        GameData.assetBundleDics [chapterIndex] = assetBundle;
        GameData.levelDics.Add(levelId,levelObject);
        return Instantiate(GameData.levelDics[levelId]);
	}

	private GameObject UnityInstantiateView(int levelId, int defaultLevelId = 101)
	{
		// If Resources has no prefab for this level, the prefab for defaultLevelId is loaded
		// instead.
		GameObject levelPrefab = Resources.Load<GameObject>(string.Format("Scenes/Level_{0}", levelId));
		if (null == levelPrefab && !string.IsNullOrEmpty(string.Format("Scenes/Level_{0}", defaultLevelId)))
		{
			levelPrefab = Resources.Load<GameObject>(string.Format("Scenes/Level_{0}", defaultLevelId));
		}
		return Instantiate(levelPrefab);
	}

	private void EnterNextLevel(AppEvent evt)
	{
		EnterLevel();
	}

	private void GameWin(AppEvent evt)
	{
		hud.SetSuccess(true);
		
	}

	protected override void GoBack()
	{
		SceneNavigator.GoHome(TransitionType.Flash);
	}
}
