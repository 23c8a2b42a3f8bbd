using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the heart count, and a spent heart flying off.
/// </summary>
public class StrengthView : MonoBehaviour
{
	[SerializeField]
	private Text heartCountText;
	[SerializeField]
	private StrengthAnimItem animItem;

	void Update()
	{
		heartCountText.text = MonoSingleton<StrengthController>.Instance.HeartCount.ToString();
	}

	/// <summary>
	/// A heart flies from the icon to the position, bursts there, and then onDone runs.
	/// </summary>
	public void DoRemoveHeartAnim(Vector3 position, Action onDone)
	{
		var icon = animItem.strengthIconRect;
		var startPosition = icon.localPosition;
		animItem.ParticleTrails.Play();
		icon.DOMove(position, 0.5f).SetEase(Ease.InQuad).OnComplete(() =>
		{
			animItem.particleExplode.Play();
			icon.localPosition = startPosition;
			onDone();
		});
	}
}
