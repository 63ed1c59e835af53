/*
 * Sells one mystery box for tokens. Show reads the shop item from BuyMysteryBoxPopupData and
 * writes its price into the localized buy-button text. OnBtnBuy checks the token balance, asks the
 * backend to spend the price, and then opens the mystery box popup. The callback it hands that
 * popup opens a fresh buy popup for the same item, so closing the box brings the player back to
 * this offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyMysteryBoxPopup : BasePopup
{
    private ShopInventory.ShopItem _shopItemData;

    public Text buyBtnLabel;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show<T>(data, popupManager);
        var parsedData = data as BuyMysteryBoxPopupData;
        _shopItemData = parsedData.shopItemData;

        buyBtnLabel.text = string.Format(Language.Get("_MYSTERYBOX_BUY_BTN"), _shopItemData.currencyPrice);
    }

    public void OnBtnClose()
    {
        Hide();
    }

    public void OnBtnBuy()
    {
        // Affordability is checked against the balance GameData holds for "_TOKENS". A balance
        // equal to the price is enough, e.g. 50 tokens buy a 50-token box.
        if (MSingleton<GameData>.Instance.GetCurrency("_TOKENS") >= _shopItemData.currencyPrice)
        {
            MSingleton<BackendController>.Instance.ConsumeCurrency(0, _shopItemData.currencyPrice);
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.MysteryBox, new MysteryBoxPopupData(() =>
            {
                MSingleton<PopupManager>.Instance.CreatePopup(PopupType.BuyMysteryBox, new BuyMysteryBoxPopupData(_shopItemData));
            }));
            Hide();
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_NOT_ENOUGH_GEMS"));
        }
    }
}

[System.Serializable]
public class BuyMysteryBoxPopupData
{
    public ShopInventory.ShopItem shopItemData;

    public BuyMysteryBoxPopupData(ShopInventory.ShopItem shopItemData)
    {
        this.shopItemData = shopItemData;
    }
}
