/*
 * Shows one coin offer (amount, price, icon) and, on press, starts payment for it and reports two
 * analytics events; Fill must run before the press, which uses the item it stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapRow : MonoBehaviour
{
	[SerializeField] private Text numCoinsText;
	[SerializeField] private Text priceText;
	[SerializeField] private Image coinImage;
	[SerializeField] private Sprite[] coinSprites;

	private PayableUnit cachedItem;

	public void Fill( PayableUnit item )
	{
		cachedItem           = item;
		// "n0" adds group separators and drops decimals, so 12500 shows as "12,500  Coins" in an
		// en-US culture.
		numCoinsText.text    = item.Coins.ToString("n0") + "  Coins";
		string price = Core.Reg.PlatformAPI.GetSkuPrice(item.Sku);
		// The store's own price string wins; only when it is null or empty does item.Price show as
		// dollars, e.g. 4.99 -> "$4.99".
		if (string.IsNullOrEmpty(price))
			priceText.text = string.Format("${0:F2}", item.Price);
		else
			priceText.text = price;
	}

	public void SetCoinImage( int index )
	{
		// index must lie within coinSprites or the array access throws.
		coinImage.sprite = coinSprites[index];
		coinImage.SetNativeSize();
	}

	public void OnPurchaseButtonPressed()
	{
		MonoSingleton<PaymentController>.Instance.GotoPayment(cachedItem);
		Core.Reg.PlatformAPI.ReportEvent("shop_dialog", "click", cachedItem.Price.ToString());
		Core.Reg.PlatformAPI.ReportRealTimeEvent( "sku_click", cachedItem.Price, GameData.GetUserCoins().ToString() );
	}

    public static void LogSkuClick(string sku)
    {
    }
}
