/*
 * Settings screen that shows balances, the support id and the login state, with buttons for
 * language, support, quitting, and logging in or out. The currency listener follows the same Show
 * and OnHided pairing as the other panels. OnDestroy also removes it in case the panel is
 * destroyed while shown. Login and logout both end by reloading the init scene.
 */
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

public class PanelSettings : MView<UiPanelType>
{
    #region Public Fields

    public UiManager uiManager;

    public Text currentCoinsLabel, currentTokensLabel;

    public GameObject facebookLogoutBtn, facebookLoginBtn;

    public Text supportUidLabel;
    #endregion

    #region Public Fields

    public override UiPanelType Type => UiPanelType.Settings;

    #endregion

    #region Public Methods

    public override void Show()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RegisterListener(this.OnPlayerCurrencyChanged);
        base.Show();
        this.OnPlayerCurrencyChanged(null);
        // Exactly one of the two buttons is active, chosen by the current login state.
        this.facebookLoginBtn.SetActive(!FacebookHelper.IsLoginedIn());
        this.facebookLogoutBtn.SetActive(FacebookHelper.IsLoginedIn());
        // Shows GSid from the user profile as the id the player gives to support.
        this.supportUidLabel.text = MSingleton<GameData>.Instance.userProfileData.GSid;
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

    public void OnButtonClose()
    {
        this.uiManager.SwitchPanel(UiPanelType.InitScreen);
    }

    public void OnButtonSetLanguage(string languageCode)
    {
        Language.SwitchLanguage(languageCode);
    }

    public void OnButtonGoToSupport()
    {
        UnityEngine.Application.OpenURL("https://studio.example/contact/");
    }

    public void OnButtonFbLogin()
    {
        MSingleton<GamePlayController>.Instance.LoadInitScene();
    }

    public void OnButtonFbLogout()
    {
        // The logout runs before the reload so the init scene starts logged out.
        MSingleton<FacebookHelper>.Instance.LogOut();
        MSingleton<GamePlayController>.Instance.LoadInitScene();
    }

    public void OnButtonQuit()
    {
        Debug.LogError("FB LOGOUT");
        Application.Quit();
    }

    private void OnDestroy()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RemoveListner(this.OnPlayerCurrencyChanged);
    }
    #endregion
}
