using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hearts are out: shows the time to the next one. Closed in a game, it lets Next be tapped
/// again.
/// </summary>
public class HeartNotEnoughDialog : DialogBase<HeartNotEnoughDialogContext>
{
	[SerializeField]
	private Text messageText;
	[SerializeField]
	private Button closeButton;

	public override DialogType DialogType
	{
		get { return DialogType.HeartNotEnoughDialog; }
	}

	public override void Initialize(DialogContext context)
	{
		base.Initialize(context);
		closeButton.onClick.AddListener(Close);
		Update();
	}

	void Update()
	{
		var strength = MonoSingleton<StrengthController>.Instance;
		var left = strength.UnitTimeSpan - (DateTime.Now - strength.StartRecoverTime);
		messageText.text = string.Format("You are out of hearts. Next heart in {0:mm\\:ss}", left < TimeSpan.Zero ? TimeSpan.Zero : left);
	}

	protected override void WillClose()
	{
		closeButton.onClick.RemoveAllListeners();
		base.WillClose();
		var hud = FindObjectOfType<GameHUD>();
		if (hud != null)
		{
			hud.OpenNextButton();
		}
	}
}
