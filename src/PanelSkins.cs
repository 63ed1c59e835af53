/*
 * Runs the skin shop panel. While it is shown, it listens for currency-change messages to keep the
 * coin and token labels current, and every skin tile refreshes after a selection or a successful
 * purchase. A purchase first goes through a confirmation popup; confirming opens a waiting screen
 * and starts the purchase, and OnSkinPurchased closes that screen.
 */
using System.Collections.Generic;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

public class PanelSkins : MView<UiPanelType>
{
    public UiManager uiManager;
    public Text currentCoinsLabel;
    public Text currentTokensLabel;
    public List<UiShopItem_Skin> skinUiItems;

    private GameObject _currentWaitingScreen;

    public override UiPanelType Type
    {
        get { return UiPanelType.Skins; }
    }

    public override void Show()
    {
        // The listener is added on Show and removed in OnHided, so label updates arrive only while
        // the panel is up.
        QuickCall<OnPlayerCurrencyChangedMessage>.RegisterListener(OnPlayerCurrencyChanged);
        base.Show();
        // Passing null is harmless because the handler ignores its argument and reads the current
        // balances.
        OnPlayerCurrencyChanged(null);
        RefreshSkinList();
    }

    private void OnPlayerCurrencyChanged(OnPlayerCurrencyChangedMessage o)
    {
        currentCoinsLabel.text = GameData.Instance.GetCurrency("_COINS").ToString();
        currentTokensLabel.text = GameData.Instance.GetCurrency("_TOKENS").ToString();
    }

    public override void OnHided()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RemoveListner(OnPlayerCurrencyChanged);
        base.OnHided();
    }

    public void OnButtonClose()
    {
        uiManager.SwitchPanel(UiPanelType.InitScreen);
    }

    public void SelectSkin(string shortCode)
    {
        GameData.Instance.skinManagement.SelectSkin(shortCode);
        RefreshSkinList();
    }

    public void PurchaseSkin(string shortCode)
    {
        var popupdata = new SimplePopupData(
            Language.Get("_SKIN_BUY_CONFIRM_TITLE"),
            Language.Get("_SKIN_BUY_CONFIRM_BODY"),
            Language.Get("_SKIN_BUY_UNLOCK_BTN"),
            Language.Get("_SKIN_BUY_CANCEL_BTN"),
            () => {
                // The waiting screen is kept in a field so the purchase callback can destroy it.
                _currentWaitingScreen = PopupManager.Instance.CreateWaitingScreen(Language.Get("_PROCESSING"), false);
                GameData.Instance.skinManagement.PurchaseSkin(shortCode, OnSkinPurchased);
            }, null);

        PopupManager.Instance.CreatePopup(PopupType.SimplePopup, popupdata);
    }

    public void OnSkinPurchased(bool succes)
    {
        if (succes)
            RefreshSkinList();
        else
        {
            Debug.LogError("OnSkinPurchased - Error");
            PopupManager.Instance.CreateInfoPopup(Language.Get("_SKIN_CANT_UNLOCK"));
        }

        // The waiting screen is removed after both success and failure.
        if (_currentWaitingScreen != null)
            Destroy(_currentWaitingScreen);
    }

    private void RefreshSkinList()
    {
        skinUiItems.ForEach(item => item.Refresh());
    }
}
