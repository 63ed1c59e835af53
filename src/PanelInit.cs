/*
 * Drives the main menu screen: it keeps the coin, token, top score, shield and upgrade displays in
 * step with game data, and routes menu buttons to other panels and popups. Data listeners are
 * registered in Awake and removed in OnDestroy, so they stay live while the panel is hidden. The
 * daily bonus countdown handler is attached in Show and detached in Hide. Show also pulls current
 * values once by calling the handlers with null, then decides which optional buttons and prompts
 * appear. The daily bonus button switches between a countdown, a ready state and a mystery box
 * purchase, depending on DailyBonusCounter.
 */
using System.Linq;
using QUALARA;

public class PanelInit : MView<UiPanelType>
{
    #region Private Fields

    /// <summary>
    /// Set once the login bonus popup has been opened, so Show raises it at most once for the life
    /// of this panel instance.
    /// </summary>
    private bool _wasLoginToFbPopupShowed;

    #endregion

    #region Public Properties

    public override UiPanelType Type => UiPanelType.InitScreen;

    #endregion

    #region Public Methods

    public override void Awake()
    {
        // Registered here rather than in Show so the labels keep updating while the panel is
        // hidden; OnDestroy removes the same four handlers.
        QuickCall<OnPlayerCurrencyChangedMessage>.RegisterListener(this.OnUpdateInitPanel);
        QuickCall<OnTopScoreChangedMessage>.RegisterListener(this.OnTopScoreChanged);
        QuickCall<OnPlayerInventoryChangedMessage>.RegisterListener(this.OnPlayerInventoryChanged);
        QuickCall<OnNewSkinCreated>.RegisterListener(this.OnNewAvatarCreated);
        base.Awake();
    }

    private void OnNewAvatarCreated(OnNewSkinCreated o)
    {
    }

    public override void Show()
    {
        base.Show();

        // The handlers ignore their message argument and read GameData directly, so passing null
        // just forces a refresh with current values.
        this.OnUpdateInitPanel(null);
        this.OnTopScoreChanged(null);
        this.OnPlayerInventoryChanged(null);
        this.watchVdoBtn.SetActive(MSingleton<AdsManager>.Instance.CanPlayRewardedVideo());
        // Attached on each Show and removed in Hide. If a bonus is already pending, the ready
        // state is drawn at once through a zero span instead of waiting for the counter to fire.
        MSingleton<DailyBonusCounter>.Instance.onDailyBonusCounterUpdated += this.OnDailyBonusTimeUpdated;
        if (MSingleton<DailyBonusCounter>.Instance.hasDailyBonusToClaim)
        {
            this.OnDailyBonusTimeUpdated(System.TimeSpan.Zero);
        }

        // Below this backend version the like-reward button keeps whatever active state it already
        // has.
        if (MSingleton<BackendController>.Instance.BackendVersion >= 4)
        {
            this.getFacebookLikeRewardBonusBtn.SetActive(!MSingleton<GameData>.Instance.facebookBonuses.likeClaimed);
        }

        // The login bonus prompt needs all three: not connected, exactly one game played this
        // session, and not yet shown by this instance.
        if (!GameData.IS_CONNECTED_TO_FACBOOK && MSingleton<GameData>.Instance.numberOfPlayedGamesInSesion == 1 && !this._wasLoginToFbPopupShowed)
        {
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.FbLoginBonusPopup, new FbLoginBonusPopupData());
            this._wasLoginToFbPopupShowed = true;
        }

        this.tournamentWinerIndicator.SetActive(MSingleton<GameData>.Instance.IsTournamentWinner());

        SyreToManager.ShowAds(0f);
    }

    public override void Hide()
    {
        // Also removed in OnDestroy; removing a handler that is not attached does nothing, so both
        // paths can run.
        MSingleton<DailyBonusCounter>.Instance.onDailyBonusCounterUpdated -= this.OnDailyBonusTimeUpdated;
        base.Hide();
    }

    #endregion

    #region Private Methods

    private void OnUpdateInitPanel(OnPlayerCurrencyChangedMessage o)
    {
        this.totalCoinsLabel.text = MSingleton<GameData>.Instance.GetCurrency("_COINS").ToString();
        this.tokensCoinsLabel.text = MSingleton<GameData>.Instance.GetCurrency("_TOKENS").ToString();
    }

    private void OnTopScoreChanged(OnTopScoreChangedMessage o)
    {
        this.highScoreLabel.text = MSingleton<GameData>.Instance.TopScore.ToString();
    }

    private void OnPlayerInventoryChanged(OnPlayerInventoryChangedMessage o)
    {
        // Besides the shield count, each button in updateBtns is refreshed on the same inventory
        // message.
        this.shieldAmountLabel.text = MSingleton<GameData>.Instance.playerInventory.GetItemQuantity(ConstData.ITEM_CODES[InventoryItem.Shield]).ToString();
        foreach (UiControllPanelUpgradeBtn updateBtn in this.updateBtns)
        {
            updateBtn.Refresh();
        }
    }

    #region Buttons Callbacks

    public void OoButtonOpenItemShop(string itemShortCode)
    {
        // shortCode should match one shop item. SingleOrDefault returns null when none matches,
        // which only logs an error, and throws if several match.
        ShopInventory.ShopItem targetItem = MSingleton<GameData>.Instance.shopInventory.availableItems.SingleOrDefault((o) => o.shortCode == itemShortCode);
        if (targetItem != null)
        {
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.BuyItem, targetItem);
        }
        else
        {
            UnityEngine.Debug.LogError("Item which you are trying to buy doesnt exist in shop inventory");
        }
    }

    public void OnClickOnGlass()
    {
        this.labController.OnClick();
    }

    public void OnBtnPlayRewardedVideo()
    {
        // Hidden before the video starts so it cannot be tapped again; only the next Show
        // re-checks whether a rewarded video can play.
        this.watchVdoBtn.SetActive(false);
        MSingleton<AdsManager>.Instance.ShowRewardedVdo();
    }

    public void OnButtonSettings()
    {
        this.uiManager.SwitchPanel(UiPanelType.Settings);
    }

    public void OnButtonOthers()
    {
        this.uiManager.SwitchPanel(UiPanelType.Others);
    }

    public void OnButtonSkins()
    {
        this.uiManager.SwitchPanel(UiPanelType.Skins);
    }

    public void OnButtonLeaderboard()
    {
        this.uiManager.SwitchPanel(UiPanelType.LeaderBoard);
    }

    public void OnButtonTournament()
    {
        // A player who is not connected gets the login bonus popup instead of the tournament.
        if (GameData.IS_CONNECTED_TO_FACBOOK)
        {
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.TournamentPopup, new TournamentPopupData());
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.FbLoginBonusPopup, new FbLoginBonusPopupData());
        }
    }

    public void OnButtonAchievements()
    {
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.Achievements, new AchievementsPopupData());
    }

    public void OnButtonOpenShop()
    {
        this.uiManager.SwitchPanel(UiPanelType.Shop);
    }

    public void OnButtonLikeUsOnFbGetFreeCoins()
    {
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.LikeUsOnFbBonus, new LikeUsOnFbPopupData(LikeUsOnFbGetFreeCoinsCallback));
    }

    private void LikeUsOnFbGetFreeCoinsCallback(bool succes)
    {
        if (succes)
        {
            MSingleton<GameData>.Instance.facebookBonuses.likeClaimed = true;
        }

        // Runs on failure too, so the button always mirrors the stored claimed flag.
        this.getFacebookLikeRewardBonusBtn.SetActive(!MSingleton<GameData>.Instance.facebookBonuses.likeClaimed);
    }

    public void OnButtonClaimDailyReward()
    {
        if (MSingleton<DailyBonusCounter>.Instance.hasDailyBonusToClaim)
        {
            // While the claim is in flight, the label is cleared and the Loading animation plays.
            // ClaimDailyBonusCallback only opens the reward popup on success and does not reset
            // either.
            BackendApiCalls.ClaimDailyBonus(this.ClaimDailyBonusCallback);
            this.dailyBonusTimeLabel.text = string.Empty;
            this.dailyBonusAnimator.Play("Loading");
        }
        else
        {
            // With no bonus to claim, the button offers the mystery box for sale instead.
            // mysteryboxItem is null when the shop has no such item, and is passed on as is.
            ShopInventory.ShopItem mysteryboxItem = MSingleton<GameData>.Instance.shopInventory.availableItems.SingleOrDefault(o => o.shortCode == "_MYSTERY_BOX");
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.BuyMysteryBox, new BuyMysteryBoxPopupData(mysteryboxItem));
        }
    }

    private void ClaimDailyBonusCallback(bool claimed)
    {
        if (claimed)
        {
            MSingleton<PopupManager>.Instance.CreatePopup(PopupType.MysteryBox, new MysteryBoxPopupData(null));
        }
    }

    private void OnDailyBonusTimeUpdated(System.TimeSpan t)
    {
        // A positive span shows a countdown, e.g. 1 h 5 min 9 s becomes 01:05:09; zero or negative
        // shows the Ready state and the localized claim text.
        if (t.TotalSeconds > 0)
        {
            this.dailyBonusTimeLabel.text = string.Format("{0}:{1}:{2}", this.BeautifyTime(t.Hours), this.BeautifyTime(t.Minutes), this.BeautifyTime(t.Seconds));
            this.dailyBonusAnimator.Play("Loading");
        }
        else
        {
            this.dailyBonusAnimator.Play("Ready");
            this.dailyBonusTimeLabel.text = Language.Get("_CLAIM");
        }
    }

    /// <summary>
    /// Pads one-digit values with a leading zero: 7 gives 07, while 12 stays 12.
    /// </summary>
    private string BeautifyTime(int section)
    {
        if (section < 10)
        {
            return "0" + section;
        }
        else
        {
            return section + string.Empty;
        }
    }

    #endregion

    #region On Destroy

    private void OnDestroy()
    {
        QuickCall<OnPlayerCurrencyChangedMessage>.RemoveListner(this.OnUpdateInitPanel);
        QuickCall<OnTopScoreChangedMessage>.RemoveListner(this.OnTopScoreChanged);
        QuickCall<OnPlayerInventoryChangedMessage>.RemoveListner(this.OnPlayerInventoryChanged);
        QuickCall<OnNewSkinCreated>.RemoveListner(this.OnNewAvatarCreated);
        // Detaches the countdown handler too, in case the panel is destroyed while still shown.
        MSingleton<DailyBonusCounter>.Instance.onDailyBonusCounterUpdated -= this.OnDailyBonusTimeUpdated;
    }

    #endregion

    #endregion

    #region Public Fields
    public UnityEngine.TextMesh highScoreLabel;

    public UnityEngine.UI.Text totalCoinsLabel, tokensCoinsLabel;

    public LabController labController;

    public UiManager uiManager;

    public UnityEngine.UI.Text shieldAmountLabel;

    /// <summary>
    /// Each button is refreshed whenever the player's inventory changes.
    /// </summary>
    public System.Collections.Generic.List<UiControllPanelUpgradeBtn> updateBtns;

    /// <summary>
    /// Active only when AdsManager reports, at Show time, that a rewarded video can play.
    /// </summary>
    public UnityEngine.GameObject watchVdoBtn;

    public UnityEngine.UI.Text dailyBonusTimeLabel;

    /// <summary>
    /// Plays Loading during a countdown or a pending claim, and Ready once the bonus can be
    /// claimed.
    /// </summary>
    public UnityEngine.Animator dailyBonusAnimator;

    public UnityEngine.GameObject getFacebookLikeRewardBonusBtn;

    /// <summary>
    /// Active when GameData reports the player as a tournament winner at Show time.
    /// </summary>
    public UnityEngine.GameObject tournamentWinerIndicator;

    #endregion
}
