using UnityEngine;

public class SceneContext
{
}

/// <summary>
/// The root script of a scene; SceneNavigator initializes it after the scene loads and disposes it
/// before the next one.
/// </summary>
public abstract class SceneBaseController : MonoBehaviour
{
	protected SceneContext context;

	public virtual void Initialize(SceneContext context)
	{
		this.context = context;
	}

	public virtual void Dispose()
	{
		context = null;
	}

	protected abstract void GoBack();

	void Update()
	{
		// The device's back key closes the open dialog first.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			var dialog = DialogManager.GetTopDialog();
			if (dialog != null)
			{
				dialog.OnEscapeClose();
			}
			else
			{
				GoBack();
			}
		}
	}
}
