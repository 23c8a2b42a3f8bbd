using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mini game inside a level: openBtn opens its view, and Close hides it again. The object itself
/// stays active while the game is closed.
/// </summary>
public class MiniGame : MonoBehaviour
{
	[SerializeField]
	protected Button openBtn;
	[SerializeField]
	private CanvasGroup gameView;

	void Start()
	{
		Init();
		AddGameEvents();
	}

	public virtual void Init()
	{
		gameView.gameObject.SetActive(false);
	}

	protected virtual void AddGameEvents()
	{
		openBtn.onClick.AddListener(Open);
	}

	/// <summary>
	/// The view fades in, and AfterOpen runs once it is fully shown.
	/// </summary>
	public virtual void Open()
	{
		gameView.gameObject.SetActive(true);
		gameView.alpha = 0f;
		gameView.DOFade(1f, 0.3f).OnComplete(AfterOpen);
	}

	protected virtual void AfterOpen()
	{
		gameView.alpha = 1f;
	}

	public virtual void Close()
	{
		gameView.gameObject.SetActive(false);
	}

	protected virtual void OnDestroy()
	{
		openBtn.onClick.RemoveAllListeners();
	}
}
