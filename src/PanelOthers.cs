/*
 * Secondary menu that shows the coin and token balance and routes buttons to external pages, the
 * coupon popup, the message inbox and back to the main screen. The currency listener is registered
 * in Show and removed in OnHided, so the labels only track changes while the panel is up.
 */
using QUALARA;
using UnityEngine.UI;

public class PanelOthers : MView<UiPanelType>
{
    #region Public Fields

    public UiManager uiManager;

    public Text currentCoinsLabel, currentTokensLabel;
    #endregion

    #region Public Fields

    public override UiPanelType Type => UiPanelType.Others;

    #endregion

    #region Public Methods

    public override void Show()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RegisterListener(this.OnPlayerCurrencyChanged);
        base.Show();
        // Called after base.Show so the labels hold current values even if no currency message
        // arrives.
        this.OnPlayerCurrencyChanged(null);
    }

    private void OnPlayerCurrencyChanged(OnPlayerCurrencyChangedMessage o)
    {
        this.currentCoinsLabel.text = MSingleton<GameData>.Instance.GetCurrency("_COINS").ToString();
        this.currentTokensLabel.text = MSingleton<GameData>.Instance.GetCurrency("_TOKENS").ToString();
    }

    public override void OnHided()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RemoveListner(this.OnPlayerCurrencyChanged);
        base.OnHided();
    }

    #region UI Buttons
    public void OnButtonClose()
    {
        this.uiManager.SwitchPanel(UiPanelType.InitScreen);
    }

    public void OnButtonSandboxShop()
    {
        UnityEngine.Application.OpenURL("https://shop.studio.example/password");
    }

    public void OnButtonPromoCode()
    {
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.ClaimCoupon, new ClaimCouponPopupData());
    }

    public void OnButtonWelneVel()
    {
        UnityEngine.Application.OpenURL("https://studio.example");
    }

    public void OnButtonFbPage()
    {
        UnityEngine.Application.OpenURL("https://www.facebook.com/examplegamepage/");
    }

    public void OnButtonInbox()
    {
        MSingleton<SocialMessageManager>.Instance.OpenMessageInbox();
    }
    #endregion

    #endregion
}
