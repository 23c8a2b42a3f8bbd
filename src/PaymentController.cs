using Core.Reg;
using UnityEngine;

/// <summary>
/// Buys a coin pack from the store; the coins are added only when the store says it is paid.
/// </summary>
public class PaymentController : MonoSingleton<PaymentController>
{
	public void GotoPayment(PayableUnit unit)
	{
		LoadingDialog.StartLoading();
		PlatformAPI.Purchase(unit.Sku, paid =>
		{
			LoadingDialog.EndLoading();
			if (paid)
			{
				GameData.AddUserCoins(unit.Coins);
				AddCreditsAction.AddCredits(unit.Coins, MonoSingleton<CoinManager>.Instance.GetIcon(), Vector3.zero);
			}
		});
	}
}
