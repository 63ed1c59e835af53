/*
 * Bundles a list of shop items with a callback for coin changes; the constructor replaces the
 * default empty list with the one passed in.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopPopupData
{
	public List<ShopItem> availableItems = new List<ShopItem>();
	public System.Action onCoinAmountChanged;

	public ShopPopupData(List<ShopItem> availableItems, System.Action onCoinAmountChanged)
	{
		this.availableItems = availableItems;
		this.onCoinAmountChanged = onCoinAmountChanged;
	}
}
