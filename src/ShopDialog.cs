/*
 * The coin shop reads its packs from a JSON config and fills one prefab row per pack, hiding any
 * rows left over. An optional callback runs when the shop closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum ShopType
{
	Coin
}

[Serializable]
public class PayableUnit
{
	public string Sku;
	public int Coins;
	public float Price;
}

/// <summary>
/// The coin shop: one row for each pack of Resources/Config/shop.
/// </summary>
public class ShopDialog : DialogBase
{
	[SerializeField]
	private List<IapRow> rows;
	[SerializeField]
	private Button closeButton;

	private Action onClose;

	[Serializable]
	private class ShopConfig
	{
		public List<PayableUnit> units;
	}

	public override DialogType DialogType
	{
		get { return DialogType.ShopDialog; }
	}

	public static void ShowDialog(ShopType type, Action onClose = null)
	{
		var dialog = (ShopDialog) DialogManager.ShowDialog(DialogType.ShopDialog, null, DialogShowOption.STACK);
		// onClose is set after DialogManager.ShowDialog has already run Initialize, which is fine
		// because it is read only in WillClose.
		dialog.onClose = onClose;
	}

	public override void Initialize(DialogContext context)
	{
		base.Initialize(context);
		var units = JsonUtility.FromJson<ShopConfig>(Resources.Load<TextAsset>("Config/shop").text).units;
		// The config reloads on every open. With 4 rows and 3 packs, rows 0 to 2 are filled and
		// row 3 is hidden.
		for (var i = 0; i < rows.Count; i++)
		{
			rows[i].gameObject.SetActive(i < units.Count);
			if (i < units.Count)
			{
				rows[i].Fill(units[i]);
				rows[i].SetCoinImage(i);
			}
		}
		closeButton.onClick.AddListener(Close);
	}

	protected override void WillClose()
	{
		closeButton.onClick.RemoveAllListeners();
		base.WillClose();
		// The callback runs after the shop is off DialogManager's stack, so GetTopDialog no longer
		// returns it there.
		onClose?.Invoke();
	}
}
