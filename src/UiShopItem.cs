/*
 * One shop row: Init fills in the name, icon and price from the item and shows the owned count
 * queried from the shop. The buy button passes the item to the shop's purchase method along with
 * this row's count-refresh method.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopItem : MonoBehaviour
{
	public Image icon;

	public Text name;
	public Text currentAmountLabel;
	public Text priceLabel;

	private ShopItem _item;
	private ShopPopup _shop;

	public void Init(ShopItem item, ShopPopup shop)
	{
		_item = item;
		_shop = shop;

		name.text = item.name;
		icon.sprite = item.icon;
		priceLabel.text = item.price.ToString();
		SetCurrentAmount();
	}

	public void OnBtnBuy()
	{
		_shop.PruchaseItem(_item, SetCurrentAmount);
	}

	private void SetCurrentAmount()
	{
		currentAmountLabel.text = string.Format("You have: {0}", _shop.GetCurrentItemAmount(_item.type));
	}
}
