/*
 * Opens and closes an image overlay with DOTween: pressing the open button grows the image out of
 * that button to the middle while a canvas group fades in, and the close path plays the reverse
 * and then hides the overlay. Each tween takes half a second. Button listeners are added in Start
 * and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClickScaleAnim: MonoBehaviour
{
	[SerializeField]
	private Button myButton;
	[SerializeField]
	private Button closeButton;
	[SerializeField]
	private CanvasGroup canvasGroup;
	[SerializeField]
	private Image scaleImage;
	[SerializeField]
	private float scale = 1f;
    // Use this for initialization
    void Start ()
	{
		// Start ends by deactivating the canvas group's object, so the overlay begins hidden and
		// first appears through OnOpenClicked.
		canvasGroup.gameObject.SetActive(true);
		myButton.onClick.AddListener(OnOpenClicked);
		closeButton.onClick.AddListener(OnCloseClicked);
		canvasGroup.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		myButton.onClick.RemoveAllListeners();
		closeButton.onClick.RemoveAllListeners();
	}

	void OnOpenClicked()
	{
		// The image is placed on the button first, so it visibly grows out of it. DOMove uses
		// world coordinates, so the target is world x = 0, y = 0 with the current z kept.
		scaleImage.transform.position = myButton.transform.position;	
		canvasGroup.gameObject.SetActive(true);
		canvasGroup.DOFade(1f,0.5f);
		scaleImage.rectTransform.DOScale(scale, 0.5f);
		scaleImage.rectTransform.DOMove(new Vector3(0,0,scaleImage.rectTransform.position.z), 0.5f);
	}

	public void OnCloseClicked()
	{
		canvasGroup.DOFade(0f,0.5f);
		// Scaling to Vector3.forward, which is (0,0,1), makes x and y zero, so the image shrinks
		// to nothing. The object is deactivated only in OnComplete, so the fade and the move can
		// finish first.
		scaleImage.rectTransform.DOScale(Vector3.forward, 0.5f);
		scaleImage.rectTransform.DOMove(myButton.transform.position, 0.5f).OnComplete(() =>
		{
			canvasGroup.gameObject.SetActive(false);
		});
	}

	public void RemoveButtonClicked()
	{
		myButton.onClick.RemoveAllListeners();
	}

	void OnButtonClicked()
	{
		// A local scale equal to Vector3.forward means the image is collapsed, so this toggles
		// between growing it to the centre and shrinking it back to its local origin.
		if (scaleImage.rectTransform.localScale == Vector3.forward) {
			scaleImage.rectTransform.DOScale(scale, 0.5f);
			scaleImage.rectTransform.DOMove(new Vector3(0,0,scaleImage.rectTransform.position.z), 0.5f);
		} else {
			scaleImage.rectTransform.DOScale(Vector3.forward, 0.5f);
			scaleImage.rectTransform.DOLocalMove(Vector3.zero, 0.5f);
		}
	}
}
