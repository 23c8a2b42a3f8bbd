/*
 * A dialog with two buttons: rate opens the store page and then closes the dialog, and close just
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Five stars: sends the player to the store's rating page.
/// </summary>
public class RateUsSubmitDialog : DialogBase<RateUsDialogContext>
{
	private const string RatePageUrl = "market://details?id=com.escape.game";

	[SerializeField]
	private Button rateButton;
	[SerializeField]
	private Button closeButton;

	public override DialogType DialogType
	{
		get { return DialogType.RateUsSubmitDialog; }
	}

	public override void Initialize(DialogContext context)
	{
		base.Initialize(context);
		rateButton.onClick.AddListener(OnRateClicked);
		closeButton.onClick.AddListener(Close);
	}

	/// <summary>
	/// Both button listeners come off before base removes this dialog from DialogManager's stack.
	/// </summary>
	protected override void WillClose()
	{
		rateButton.onClick.RemoveAllListeners();
		closeButton.onClick.RemoveAllListeners();
		base.WillClose();
	}

	private void OnRateClicked()
	{
		Application.OpenURL(RatePageUrl);
		// Close runs after OpenURL, so the dialog is already gone when the player comes back.
		Close();
	}
}
