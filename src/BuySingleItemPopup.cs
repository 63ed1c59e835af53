/*
 * Lets the player choose how many units of one coin-priced shop item to buy, then buys them in a
 * single backend request. Show passes the item to Init, which fixes the price and copies the
 * current coin balance into a working total. The add and remove buttons move coins between that
 * total and selectedAmount without touching real currency. OnBtnConfirm sends the chosen amount
 * and shows a waiting screen. The purchase callback then closes the popup on success or raises an
 * error popup on failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class BuySingleItemPopup : BasePopup
{
    private ShopInventory.ShopItem _shopItemData;

    public Image icon;
    public Text title;
    public Text desctiption;
    public Text priceLabel;
    public Text currentCoinsLabel;
    public Text btnBuyLabel;

    /// <summary>
    /// Preview balance: the GameData coin count minus the price of every unit selected so far. It
    /// is never written back to GameData.
    /// </summary>
    public int currentCoins;
    private int _itemPrice;
    public int selectedAmount;

    private GameObject _waitingScreen;

    private bool _canSpawnNoMoneyPopup = true;

    public List<PurchaseSound> sounds = new List<PurchaseSound>();

    public override void Show<T>(T data, PopupManager popupManager)
    {
        var shopInventoryItem = data as ShopInventory.ShopItem;
        Init(shopInventoryItem);
        base.Show<T>(data, popupManager);
    }

    public void Init(ShopInventory.ShopItem shopItemData)
    {
        var abilitiesManagement = GameObject.FindGameObjectWithTag("Main").GetComponent<PlayerSesionStats>();
        var currentAbilityType = abilitiesManagement.GetCurrentAbilityType();

        _shopItemData = shopItemData;

        title.text = Language.Get("_SHIELD");
        desctiption.text = Language.Get("_ENERGY_POPUP");
        priceLabel.text = _shopItemData.currencyPrice.ToString();
        currentCoins = MSingleton<GameData>.Instance.GetCurrency("_COINS");
        _itemPrice = _shopItemData.currencyPrice;

        UpdateCoinAndAmountLabels();
        PlaySound(_shopItemData.shortCode);
    }

    public void OnButtonAdd()
    {
        // A unit is reserved only if the preview balance still covers it. For example, 250 coins
        // at price 100 allow two adds (leaving 50), and the third is refused.
        if (currentCoins >= _itemPrice)
        {
            selectedAmount++;
            currentCoins -= _itemPrice;
            UpdateCoinAndAmountLabels();
        }
        else if (_canSpawnNoMoneyPopup)
        {
            PlaySound("NoMoney");
            _canSpawnNoMoneyPopup = false;
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_NOT_ENOUGH_COINS"));
            Invoke("AllowToSpawnNoMoneyPopup", 3f);
        }
    }

    public void OnButtonRemove()
    {
        if (selectedAmount > 0)
        {
            selectedAmount--;
            currentCoins += _itemPrice;
            UpdateCoinAndAmountLabels();
        }
    }

    public void UpdateCoinAndAmountLabels()
    {
        currentCoinsLabel.text = currentCoins.ToString();
        btnBuyLabel.text = Language.Get("_BTN_BUY") + " x" + selectedAmount;
    }

    public void OnButtonClose()
    {
        Hide();
    }

    public void OnBtnConfirm()
    {
        // Confirming with nothing selected just closes the popup without contacting the backend.
        if (selectedAmount > 0)
        {
            MSingleton<BackendController>.Instance.PurchaseVirtualItem(_shopItemData, selectedAmount, PruchaseCallback);
            _waitingScreen = MSingleton<PopupManager>.Instance.CreateWaitingScreen(Language.Get("_PROCESSING")).gameObject;
        }
        else
        {
            Hide();
        }
    }

    private void PruchaseCallback(PruchaseItemResponse response)
    {
        if (response.succes)
        {
            PlaySound("PurchaseDone");
            if (_waitingScreen)
            {
                Destroy(_waitingScreen.gameObject);
            }
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_ITEM_PURCHASED"));
            Hide();
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.Error, new ErrorPopupData(Language.Get("_ERROR_TEXT") + "#01"));
        }
    }

    private void AllowToSpawnNoMoneyPopup()
    {
        _canSpawnNoMoneyPopup = true;
    }

    private void PlaySound(string code)
    {
        // SingleOrDefault throws if two entries share a short code, so codes in sounds must be
        // unique. An unknown code plays nothing.
        var sound = sounds.SingleOrDefault(o => o.shortCode == code);
        if (sound != null)
        {
            sound.PlayRandom();
        }
    }
}

[System.Serializable]
public class PurchaseSound
{
    public string shortCode;
    public E_SfxVoiceType[] randomType;

    public void PlayRandom()
    {
        // Random.Range with int bounds excludes the upper bound, so any index of randomType can be
        // picked. The array must not be empty.
        SoundManager.Instance.PlayVoice(randomType[UnityEngine.Random.Range(0, randomType.Length)]);
    }
}
