using System;
using UnityEngine;
using UnityEngine.UI;

public enum LevelListItemState
{
	Pass,
	Deblocking,
	Lock
}

/// <summary>
/// One level of the level list. Tapping an open level pays a heart, makes it the current level and
/// calls back; with no heart left HeartNotEnoughDialog opens instead.
/// </summary>
public class LevelListItem : MonoBehaviour
{
	[SerializeField]
	private Button button;
	[SerializeField]
	private Text levelText;
	[SerializeField]
	private GameObject passIcon;
	[SerializeField]
	private GameObject lockIcon;
	[SerializeField]
	private GameObject selectIcon;

	private LevelListItemState state;
	private int level;
	private Action<LevelListItem> onClick;

	public void Init(LevelListItemState state, int level, Action<LevelListItem> onClick, bool isPlaying)
	{
		this.state = state;
		this.level = level;
		this.onClick = onClick;
		levelText.text = level.ToString();
		passIcon.SetActive(state == LevelListItemState.Pass);
		lockIcon.SetActive(state == LevelListItemState.Lock);
		SetSelectState(isPlaying);
		button.onClick.AddListener(OnClicked);
	}

	public void SetSelectState(bool isSelected)
	{
		selectIcon.SetActive(isSelected);
	}

	public void Dispose()
	{
		button.onClick.RemoveAllListeners();
	}

	private void OnClicked()
	{
		if (state == LevelListItemState.Lock)
		{
			return;
		}
		SoundHelper.PlaySound("button_click");
		if (!MonoSingleton<StrengthController>.Instance.RemoveHeart(1))
		{
			DialogManager.ShowDialog(DialogType.HeartNotEnoughDialog, new HeartNotEnoughDialogContext(level), DialogShowOption.STACK);
			return;
		}
		GameData.SetCurrentLevel(level);
		onClick(this);
	}
}
