using DG.Tweening;
using UnityEngine;

public class DialogContext
{
	public string From { get; private set; }

	public DialogContext(string from)
	{
		From = from;
	}
}

/// <summary>
/// A dialog is shown by DialogManager, which initializes it with its context; Close takes it off the
/// manager's stack and destroys it.
/// </summary>
public abstract class DialogBase : MonoBehaviour
{
	[SerializeField]
	protected RectTransform viewRectTransform;

	private bool isClosed;

	public abstract DialogType DialogType { get; }

	public virtual void Initialize(DialogContext context)
	{
		// The view grows in from a slightly smaller size.
		viewRectTransform.localScale = Vector3.one * 0.8f;
		viewRectTransform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
	}

	protected virtual void WillClose()
	{
		DialogManager.Remove(this);
	}

	public void Close()
	{
		if (isClosed)
		{
			return;
		}
		isClosed = true;
		WillClose();
		Destroy(gameObject);
	}

	public virtual void OnClose()
	{
		Close();
	}

	public virtual void OnEscapeClose()
	{
		OnClose();
	}
}

public abstract class DialogBase<T> : DialogBase where T : DialogContext
{
	protected T dialogContext;

	public override void Initialize(DialogContext context)
	{
		base.Initialize(context);
		dialogContext = context as T;
	}
}
