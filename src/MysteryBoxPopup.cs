/*
 * Runs the opening of one mystery box and the claim of its reward. Show draws the reward from
 * GameData at once and fills the reward panel, which stays hidden until enough taps crack the box.
 * Closing consumes that reward on the backend and may then buy the first affordable unowned egg
 * skin before hiding. Hide always ends by invoking _onHided, which starts as the caller's callback
 * and is replaced by a skin-unlocked notice when an auto-purchase succeeds.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MysteryBoxPopup : BasePopup
{
    private MysteryBoxReward _reward;
    public GameObject openPanel;
    public GameObject rewardPanel;

    public Text rewardNameLabel;
    public Image rewardIcon;

    private Action _onHided;

    public Button claimAndCloseBtn;
    public Text tapToCloseLabel;

    GameObject _currentWaitingScreen;


    public Animator mysteryBoxIconAnimator;
    public Image mysteryBoxIcon;
    public Sprite[] mysteryBoxIconSprites;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show<T>(data, popupManager);

        var openPopupData = data as MysteryBoxPopupData;
        _onHided = openPopupData.callback;


        openPanel.SetActive(true);
        _reward = MSingleton<GameData>.Instance.GetRandomMysteryBoxReward();

        rewardIcon.sprite = MSingleton<GameData>.Instance.GetIcon(_reward.ITEM_TYPE + "_HIGH");
        rewardNameLabel.text = _reward.AMOUNT + "x " + Language.Get(_reward.ITEM_TYPE);
    }

    /// <summary>
    /// Starts at -1 so the first tap yields index 0. With three crack sprites, taps one to three
    /// show sprites 0 to 2, and the fourth tap opens the box.
    /// </summary>
    private int tapCount = -1;

    public void OnButtonOpen()
    {
        tapCount++;

        mysteryBoxIconAnimator.Play("Tap", 0, 0);

        if (tapCount == mysteryBoxIconSprites.Length)
        {

            // SFX
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Crack_2);
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitUI, 0.25f);
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.BrokenGlass, 0.25f);
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Applause, 0.25f);

            openPanel.SetActive(false);
            rewardPanel.SetActive(true);

            // Started by name. ShowClaimButtons enables the claim button and the tap-to-close
            // label after one real-time second.
            StartCoroutine("ShowClaimButtons");

            SoundManager.Instance.PlayVoice(E_SfxVoiceType.PurchaseDone_3, 0.5f);

            return;
        } else
        {
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Crack_1);
            mysteryBoxIcon.sprite = mysteryBoxIconSprites[tapCount];
        }
    }

    IEnumerator ShowClaimButtons()
    {
        yield return new WaitForSecondsRealtime(1f);
        claimAndCloseBtn.interactable = true;
        tapToCloseLabel.enabled = true;
    }

    public void OnButtonClose()
    {
        if (_currentWaitingScreen)
        {
            Destroy(_currentWaitingScreen);
        }

        // Any earlier waiting screen is destroyed first, so only one is kept. The backend consumes
        // the reward ID drawn in Show.
        _currentWaitingScreen = MSingleton<PopupManager>.Instance.CreateWaitingScreen("Please wait...");
        MSingleton<BackendController>.Instance.ConsumeMysteryBox(_reward._id, 0, OnMysteryBoxConsumed);
    }

    private void OnMysteryBoxConsumed(bool success)
    {
        if (_currentWaitingScreen)
        {
            Destroy(_currentWaitingScreen);
        }

        if (success)
        {
            var gameData = MSingleton<GameData>.Instance;
            // Skins are checked in the enumeration order of ConstData.EGG_SKINS. The first one
            // that is in the shop, has zero quantity in the player inventory and is covered by its
            // currency is bought. The method then returns, so Hide waits for OnSkinAutoUnlocked.
            foreach (var eggSkin in ConstData.EGG_SKINS)
            {
                if (gameData.shopInventory.HasItem(eggSkin.Key))
                {
                    if (gameData.playerInventory.GetItemQuantity(eggSkin.Key) == 0)
                    {
                        var nextSkinToUnlock = gameData.shopInventory.availableItems.Single(o => o.shortCode == eggSkin.Key);
                        if (gameData.GetCurrency(nextSkinToUnlock.currencyCode) >= nextSkinToUnlock.currencyPrice)
                        {
                            _currentWaitingScreen = MSingleton<PopupManager>.Instance.CreateWaitingScreen("Please wait...");
                            MSingleton<GameData>.Instance.skinManagement.PurchaseSkin(nextSkinToUnlock.shortCode, OnSkinAutoUnlocked);
                            return;
                        }
                    }
                }
            }
        }

        // Reached when consumption failed or no skin qualified.
        Hide();
    }

    private void OnSkinAutoUnlocked(bool done)
    {
        // Rewards are refreshed whether or not the skin purchase succeeded.
        MSingleton<GameData>.Instance.RefreshMysteryBoxRewards();
        if (_currentWaitingScreen)
        {
            Destroy(_currentWaitingScreen);
        }

        if (done)
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_SKIN_UNLOCKED"));
            var popupData = new SimplePopupData(Language.Get("_SKIN_UNLOCKED"), Language.Get("_EGG_SKIN_UNLOCKED_POPUP"), Language.Get("_OK"), string.Empty, () => { });
            // Replacing _onHided drops the caller's callback, so the notice popup appears instead
            // of whatever the caller asked for.
            _onHided = () => MSingleton<PopupManager>.Instance.CreatePopup(PopupType.SimplePopup, popupData);
        }

        Hide();
    }

    public override void Hide()
    {
        // The reward panel is turned off before base.Hide, and _onHided runs after base.Hide
        // returns.
        rewardPanel.SetActive(false);

        base.Hide();

        if (_onHided != null)
            _onHided();
    }
}

public class MysteryBoxPopupData
{
    public Action callback;

    public MysteryBoxPopupData(Action callback)
    {
        this.callback = callback;
    }
}
