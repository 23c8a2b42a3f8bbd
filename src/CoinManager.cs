using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin count shown over every scene.
/// </summary>
public class CoinManager : MonoSingleton<CoinManager>
{
	[SerializeField]
	private Text coinText;
	[SerializeField]
	private Image coinIcon;

	public Image GetIcon()
	{
		return coinIcon;
	}

	public void ShowCoins(int coins)
	{
		coinText.text = coins.ToString();
	}
}

public static class AddCreditsAction
{
	/// <summary>
	/// A coin flies from the given position onto the coin icon.
	/// </summary>
	public static void AddCredits(int coins, Image icon, Vector3 from)
	{
		var coin = Object.Instantiate(icon, icon.transform.parent);
		coin.transform.position = from;
		coin.transform.DOMove(icon.transform.position, 0.5f).OnComplete(() =>
		{
			Object.Destroy(coin.gameObject);
		});
	}
}
