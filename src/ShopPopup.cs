/*
 * Runs a shop screen: Show reads a ShopPopupData, keeps its coin-change callback, creates one
 * UiShopItem per available item and shows the current coin balance. PruchaseItem spends coins
 * through GameData, grants the item and notifies both the item and the popup's owner. If the coins
 * cannot be spent, it shows a notice popup instead. GameData is the shared source for both coin
 * and item counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPopup : BasePopup
{
    /*
         * UI FIELDS
         */
    public GameObject shopItemPrefab;
    public Transform  itemContainer;
    public Text       currentCoinsLabel;

    private Action _onCoinAmountChanged;


    /*
         * PUBLIC METHODS
         */
    public override void Show <T>(T data, PopupManager popupManager)
    {
        // Data must be a ShopPopupData; otherwise 'as' yields null and the next line throws
        // NullReferenceException.
        ShopPopupData shopPopupData = data as ShopPopupData;

        _onCoinAmountChanged = shopPopupData.onCoinAmountChanged;

        Init(shopPopupData.availableItems);
        base.Show(data, popupManager);
    }

    private void Init(List <ShopItem> availableItems)
    {
        foreach (ShopItem item in availableItems)
        {
            var itemGO = Instantiate(shopItemPrefab, itemContainer);
            // Each prefab instance must carry a UiShopItem, which is given the item and this
            // popup.
            itemGO.GetComponent <UiShopItem>().Init(item, this);
        }

        RefreshCoinLabel();
    }



    /*
         *  *** EVENT METHODS ***
         */
    public void OnCloseBtnClicked()
    {
        Hide();
    }


    public void PruchaseItem(ShopItem item, Action onPruchased)
    {
        // The item is granted and the callbacks run only when SpendCoins returns true; otherwise a
        // notice popup is shown.
        if (MSingleton <GameData>.Instance.SpendCoins(item.price))
        {
            OnItemPruchased(item.type);

            // The item's own callback runs first, then the popup-level one, which is optional and
            // may be null.
            onPruchased();
            if (_onCoinAmountChanged != null)
                _onCoinAmountChanged();
        }
        else
        {
            MSingleton <PopupManager>.Instance.CreateSimplePopup(new SimplePopupData
            {
                popupTitle    = "You can't buy this item",
                popupBody     = "you dont have enough coins :(",
                onPositiveBtn = () => { },
                onNegativeBtn = null
            });
        }

        // Refreshed on both branches so the label matches GameData after any attempt.
        RefreshCoinLabel();
    }


    private void OnItemPruchased(ShopItemType type)
    {
        // Only Shield is handled; any other type throws ArgumentOutOfRangeException, which happens
        // after SpendCoins has already returned true.
        switch (type)
        {
            case ShopItemType.Shield:
                Debug.LogError("AddShield");
                MSingleton <GameData>.Instance.AddShield();
                break;

            default:
                throw new ArgumentOutOfRangeException("type", type, null);
        }
    }


    /*
         * HELPER METHODS
         */
    public int GetCurrentItemAmount(ShopItemType type)
    {
        // Types without a case report 0.
        switch (type)
        {
            case ShopItemType.Shield:
                return MSingleton <GameData>.Instance.Shields;
        }

        return 0;
    }

    private void RefreshCoinLabel()
    {
        currentCoinsLabel.text = MSingleton <GameData>.Instance.Coins.ToString();
    }



    void OnDestroy()
    {
        // Drops the callback so the destroyed popup no longer holds its owner's handler.
        _onCoinAmountChanged = null;
    }
}
