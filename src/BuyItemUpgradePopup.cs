/*
 * Popup for buying one shop upgrade with coins. Show fills the labels from the ShopItem before the
 * base show animation starts. Confirming compares the price with the coin count read at that time,
 * then either warns about missing coins or sends a purchase of one unit and opens a waiting
 * screen. On success the purchase callback plays a sound and closes both the waiting screen and
 * the popup; on failure it opens an error popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Collections.Generic;

public class BuyItemUpgradePopup : BasePopup
{

    private ShopInventory.ShopItem _shopItemData;

    public Image icon;
    public Text title;
    public Text desctiption;

    public Text priceLabel;
    public Text currentCoinsLabel;

    public int currentCoins;
    GameObject _waitingScreen;
    public Text upgradeBtnLabel;
    public List<PurchaseSound> sounds = new List<PurchaseSound>();

    bool _canShowNoMoneyPopup = true;
    bool _canSpawnNoMoneyPopup = true;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        // Init runs before base.Show, so the labels are already set when the animation starts.
        ShopInventory.ShopItem item = data as ShopInventory.ShopItem;
        Init(item);
        base.Show(data, popupManager);
    }

    public void Init(ShopInventory.ShopItem shopItemData)
    {
        _shopItemData = shopItemData;
        icon.sprite = GameData.Instance.GetIcon(_shopItemData.tag);
        title.text = Language.Get(_shopItemData.name);
        desctiption.text = Language.Get(_shopItemData.name + "_DESCRIPTION");
        priceLabel.text = _shopItemData.currencyPrice.ToString();

        // The coin count is read once here and not refreshed while the popup stays open.
        currentCoins = GameData.Instance.GetCurrency("_COINS");
        currentCoinsLabel.text = currentCoins.ToString();
        upgradeBtnLabel.text = Language.Get("_UPGRADE");
        PlaySound(_shopItemData.tag);

    }

    public void OnButtonClose()
    {
        Hide();
    }

    public void OnBtnConfirm()
    { 
        // NomoneyPopupCooldown limits the warning to one per second, so extra presses inside that
        // window do nothing.
        if (currentCoins < _shopItemData.currencyPrice)
        {
            if (_canShowNoMoneyPopup)
            {
                StartCoroutine(NomoneyPopupCooldown());
                PlaySound("NoMoney");
                PopupManager.Instance.CreateInfoPopup(Language.Get("_NOT_ENOUGH_COINS"));
            }
        }
        else
        {
            BackendController.Instance.PurchaseVirtualItem(_shopItemData, 1, PruchaseCallback);
            // Kept so the success path can destroy it.
            _waitingScreen = PopupManager.Instance.CreateWaitingScreen(Language.Get("_PROCESSING")).gameObject;
        }
        
    }
    IEnumerator NomoneyPopupCooldown()
    {
        _canShowNoMoneyPopup = false;
        yield return new WaitForSeconds(1);
        _canShowNoMoneyPopup = true;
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
            PopupManager.Instance.CreateInfoPopup(Language.Get("_ITEM_PURCHASED"));
        
            Hide();
        }
        else
        {
            PopupManager.Instance.CreatePopup(PopupType.Error, new ErrorPopupData(Language.Get("_ERROR_TEXT")+"#01"));
        }
    }

    void PlaySound(string code)
    {
        // Sounds are matched by shortCode: the item's tag when the popup opens, or NoMoney and
        // PurchaseDone. A code with no match plays nothing.
        PurchaseSound sound = sounds.SingleOrDefault(o => o.shortCode == code);
        if (sound != null)
        {
            sound.PlayRandom();
        }
    }
}
