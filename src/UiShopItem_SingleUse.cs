/*
 * Fills a shop entry for a consumable item and shows the owned count, which is refreshed on every
 * inventory-change message. A click passes the shop item itself to the buy popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShopItem_SingleUse : MonoBehaviour
{
    public Animator iconAnimator;
    public Text nameLabel;
    public Text currentAmountLabel;
    public Text priceLabel;
    public Image iconRenderer;

    private ShopInventory.ShopItem _shopItemData;

    public void Init(ShopInventory.ShopItem shopItemData)
    {
        iconAnimator.Play("Loop", 0, Random.Range(0f, 1f));
        // This registration is removed only in OnDestroy, unlike the panels that unregister when
        // hidden.
        QuickCall<OnPlayerInventoryChangedMessage>.RegisterListener(OnPlayerInventoryChanged);
        _shopItemData = shopItemData;
        nameLabel.text = Language.Get(_shopItemData.name);
        priceLabel.text = _shopItemData.currencyPrice.ToString();
        iconRenderer.sprite = GameData.Instance.GetIcon(_shopItemData.shortCode);
        Refresh();
    }

    public void OnClick()
    {
        PopupManager.Instance.CreatePopup(PopupType.BuyItem, _shopItemData);
    }

    private void Refresh()
    {
        int itemAmount = GameData.Instance.playerInventory.GetItemQuantity(_shopItemData.shortCode);
        // Example: a quantity of 3 displays as "x3".
        currentAmountLabel.text = $"x{itemAmount}";
    }

    private void OnPlayerInventoryChanged(OnPlayerInventoryChangedMessage o)
    {
        Refresh();
    }

    private void OnDestroy()
    {
        QuickCall<OnPlayerInventoryChangedMessage>.RemoveListner(OnPlayerInventoryChanged);
    }
}
