/*
 * In-run HUD panel. It writes the coin and score text, fills the friend and tournament goal
 * widgets and the ability counter and cooldown bar, and spawns rocket indicators and effects,
 * driven by outside calls such as those from PlayerSesionStats. The ability buttons forward to the
 * assigned StateInGame. On a ReloadGameMessage, registered in Awake and removed in OnDestroy, it
 * hides the notice, pauses the alarm loop and resets the labels and the tournament widget for a
 * new run.
 */
using System;
using GameSparks.Api;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

public class PanelInGame : MView<UiPanelType>
{
    public Text coinLabel;
    public Text scoreLabel;
    public InfoAnimation infoAnimationFx;
    
    public GameObject rocketIndicatorPrefab;
    public Transform[] rocketIndicatorSlots;

    public Text actionPointsCount;
    public Image abilityCoolDownBar;
    public Image[] abilityIcons;
    public GameObject abilityUI;

    private int cachedAbilityAmount;
    
    public GameObject freeGrabbersFxPrefab;
    public Transform freeGrabbersFxStartPoint;
    public Transform freeGrabbersFxEndPoint;

    [Header("Social Goal")] 
    public GameObject socialGoalContainer  ;
    public RawImage socialGoalAvatar;
    public Texture2D defaultAvatar;
    public Text socialGoalScoreLabel;

    [Header("Tournament Goal")] 
    public GameObject tournamentGoalContainer;
    public GameObject tournamentScoreContainer;
    public GameObject tournamentGoalCrown;
    public RawImage tournamentGoalAvatar;
    public Text tournamentGoalScoreLabel;
    public StateInGame inGameState;

    public override UiPanelType Type
    {
        get { return UiPanelType.InGame; }
    }

    public override void Awake()
    {
        base.Awake();

        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
    }

    public override void Show()
    {
        base.Show();
        
        SyreToManager.MainSceneLoaded();
    }

    public void ShowFreeGrabersFx(string localizedText)
    {
        // The effect is parented under the start point. The callback handed to Init shows the
        // shield notice with the caller's text.
        GameObject fxPrefab = Instantiate(freeGrabbersFxPrefab, freeGrabbersFxStartPoint);
           fxPrefab.GetComponent<UiFreeGrabberFx>().Init(freeGrabbersFxStartPoint, freeGrabbersFxEndPoint, ()=> { ShowInfoAnimation("_SHIELD", localizedText); });
    }

    public void ShowInfoAnimation(string iconID, string msg)
    {
        // Icons come from GameData by the same key string the caller passes, such as "_SHIELD" or
        // "_MYSTERY_BOX".
        Sprite icon = MSingleton<GameData>.Instance.GetIcon(iconID);

        infoAnimationFx.Show(icon, msg);
    }

    public void OnButtonPause()
    {
        MSingleton<GamePlayController>.Instance.PauseGame();
    }

    public void UpdateCoinLabel(int currentValue)
    {
        coinLabel.text = "" + currentValue;
    }

    public void UpdateScoreLabel(int currentValue)
    {
        scoreLabel.text = "" + currentValue;
    }

    /// <summary>
    /// Id of the friend whose picture the social goal widget should show, set before each request
    /// and compared when a picture returns.
    /// </summary>
    private string _socialGoalAvatarID;

    /// <summary>
    /// Default avatar shows until the picture arrives; a late picture of an earlier goal is
    /// ignored.
    /// </summary>
    public void SetNewSocialGoalAvatar(string fbID)
    {
        _socialGoalAvatarID = fbID;
        socialGoalAvatar.texture = defaultAvatar;
        MSingleton<GameData>.Instance.pictureData.GetProfilePicture(fbID, GetPictureCallback);
    }

    private void GetPictureCallback(string fbID, Texture2D image)
    {
        if (fbID == _socialGoalAvatarID)
            socialGoalAvatar.texture = image;
    }

    public void UpdateSocialGoalCounter(string value)
    {
        socialGoalScoreLabel.text = value;
    }

    public void SetSocialBarVisibility(bool isVisible)
    {
        socialGoalContainer.SetActive(isVisible);
    }

    public void EnableTournamentSocialGoal(SocialScoreGoal goal)
    {
        tournamentGoalScoreLabel.text = goal.score + "";
        // The lambda captures this goal, so a picture that returns for another id is dropped. The
        // avatar is not reset to the default here, so the previous texture stays until the new one
        // arrives.
        MSingleton<GameData>.Instance.pictureData.GetProfilePicture(goal.friendFbID, (string id, Texture2D texture) =>
        {
            if (goal.friendFbID == id)
            {
                tournamentGoalAvatar.texture = texture;
            }

        });
       
        // While the player is chasing the leader, the crown is hidden and the remaining score
        // shows. OnLeadingTournament swaps these two.
        tournamentGoalCrown.SetActive(false);
  
        
        
        tournamentScoreContainer.SetActive(true);

        tournamentGoalContainer.SetActive(true);
    }

    public void OnLeadingTournament()
    {
        tournamentScoreContainer.SetActive(false);
        tournamentGoalCrown.SetActive(true);
        // Once the player leads, the widget shows the player's own picture, kept only if its id
        // still matches the current profile fbID.
        MSingleton<GameData>.Instance.pictureData.GetProfilePicture(MSingleton<GameData>.Instance.userProfileData.fbID, (string id, Texture2D texture) =>
        {
            if (MSingleton<GameData>.Instance.userProfileData.fbID == id)
            {
                tournamentGoalAvatar.texture = texture;
            }

        });
    }

    public void UpdateTournamentGoalCounter(string value)
    {
        tournamentGoalScoreLabel.text = value;
    }
    
    public GameObject CreateRocketIndicator(int slot)
    {
        // slot indexes rocketIndicatorSlots directly, so a value outside 0 to Length-1 throws
        // IndexOutOfRangeException.
        return Instantiate(rocketIndicatorPrefab, rocketIndicatorSlots[slot]);
    }

    public void SetAbilityIcon(Sprite icon)
    {
        foreach (Image icons in abilityIcons)
        {
            icons.sprite = icon;
        }
    }

    public void SetActionPointsCount(int amount)
    {
        cachedAbilityAmount = amount;
        actionPointsCount.text = amount + "";
        // A count of 0 hides the whole ability widget. Any other value, including a negative one,
        // shows it.
        ShowHideAbilityUI(cachedAbilityAmount != 0);
    }

    public void SetAbilityBarvalue(float value)
    {
        abilityCoolDownBar.fillAmount = value;
    }

    public void ShowHideAbilityUI(bool isVisible)
    {
        abilityUI.SetActive(isVisible);
    }

    public void OnButtonActivateAbility()
    {
        inGameState.TryToActivateAbility();
    }

    public void OnButtonActivateAbilityInTutorial()
    {
        // This does the same as OnButtonActivateAbilityWithoutQuantityCheck. Only
        // OnButtonActivateAbility goes through TryToActivateAbility.
        inGameState.ActivateActiveAbilityWithoutQuantityCheck();
    }

    public void OnButtonActivateAbilityWithoutQuantityCheck()
    {
        inGameState.ActivateActiveAbilityWithoutQuantityCheck();
    }
    
    private void OnReloadGame(ReloadGameMessage obj)
    {
        StopCoroutine("HideRocketIndicatorDelayed");
        
        SoundManager.Instance.PauseSingleFx(E_SFX_Single.AlarmLoop);
        infoAnimationFx.Hide();
        scoreLabel.text = "000 000";

        coinLabel.text = "0";

        tournamentGoalContainer.SetActive(false);
        // EnableTournamentSocialGoal does not reset the avatar, so it is set back to the default
        // here to keep the last run's picture from showing in the next run.
        tournamentGoalAvatar.texture = defaultAvatar;
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
    }
}
