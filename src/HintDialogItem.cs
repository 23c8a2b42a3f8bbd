using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One step of a hint: a picture and its message, hidden until its page is shown.
/// </summary>
public class HintDialogItem : MonoBehaviour
{
	[SerializeField]
	private RawImage picture;
	[SerializeField]
	private Text messageText;

	public void SetData(Texture texture, string message)
	{
		picture.texture = texture;
		messageText.text = message;
		Hide();
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
