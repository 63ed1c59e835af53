/*
 * Fills a mystery-box shop entry. Init sets the name, price and icon from the shop item and starts
 * the loop animation; a click opens the purchase popup with that same item.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopItem_MysteryBox : MonoBehaviour
{
    public Animator iconAnimator;
    public Text nameLabel;
    public Text priceLabel;
    public Image iconRenderer;

    private ShopInventory.ShopItem _shopItemData;

    public void Init(ShopInventory.ShopItem shopItemData)
    {
        // A random normalized start time keeps several entries from animating in step.
        iconAnimator.Play("Loop", 0, Random.Range(0f, 1f));
        _shopItemData = shopItemData;
        nameLabel.text = Language.Get(_shopItemData.name);
        priceLabel.text = _shopItemData.currencyPrice.ToString();
        iconRenderer.sprite = GameData.Instance.GetIcon(_shopItemData.shortCode);
    }

    public void OnClick()
    {
        PopupManager.Instance.CreatePopup(PopupType.BuyMysteryBox, new BuyMysteryBoxPopupData(_shopItemData));
    }
}
