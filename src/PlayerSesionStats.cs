/*
 * Keeps the statistics of one run and turns game events into HUD updates. Score, coins and
 * distance live in HashInt counters. AddScore applies the double-score multiplier, refreshes the
 * label and checks the tournament and friend goals, whose data arrives from backend callbacks
 * started in OnGameStartedMessage. Listeners registered in Awake reset state on game start and
 * reload, swap the active ability when a new skin is created and count rage modes and boosts.
 * OnDestroy removes all of them. OnGameOver ends the run, adds the coin score to the in-run score
 * and returns a SesionResultData.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Assertions;
using System.ComponentModel.Design.Serialization;
using QUALARA;
using Facebook.MiniJSON;
using GameSparks.Api;
using QUALARA;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSesionStats : MonoBehaviour , IPlayerMovementUpdate
{
    private bool _isGameSesionInProgress;

    private HashInt _currentDistance;
    private HashInt _collectedCoins;
    private HashInt _currentSessionScore;
    /// <summary>
    /// Whole seconds of the run, raised by SesionTimeCounter once per second through
    /// InvokeRepeating.
    /// </summary>
    private int _totalSesionTime;

    private int _totalNumberOfActivatedRageModes;
    private int _totalNumberOfActivatedBoosts;

    private int _collectedMysteryBoxes;

    private string _currentPatternName;

    /// <summary>
    /// This is 1 normally and 2 while double score is active. Every AddScore amount is multiplied
    /// by it.
    /// </summary>
    private int _scoreMultiplier = 1;
 
    /// <summary>
    /// Count of socialGoals entries already taken as goals. The current goal is
    /// socialGoals[currentSocialGoalID - 1].
    /// </summary>
    public int currentSocialGoalID;
    public SocialScoreGoal currentSocialGoal;
    public List<SocialScoreGoal> socialGoals = new List<SocialScoreGoal>();

    public SocialScoreGoal tournamentGoal;
    /// <summary>
    /// True while tournamentGoal is set and not yet reached. AddScore clears it once the session
    /// score reaches the goal.
    /// </summary>
    public bool hasTournaamentGoal;

    private PowerUpManager _powerUpManager;
    private PanelInGame _inGameUI;

    private BaseActiveAbility _currentAbility;

    /// <summary>
    /// Doubles on each IncreaseReviveCost (1, 2, 4, 8, ...) and returns to 1 when a run starts.
    /// </summary>
    private int _currentReviveTokenCost = 1;

    /// <summary>
    /// Inventory code of the Shield item. Every action point check and consumption below uses it.
    /// </summary>
    private readonly string _actionPointsShortCode = ConstData.ITEM_CODES[InventoryItem.Shield];

    // ========= MONO ===========
    void Awake()
    {
        // Both components are read from this GameObject, so PowerUpManager and UiManager need to
        // sit on it.
        _powerUpManager = GetComponent<PowerUpManager>();
        _inGameUI = GetComponent<UiManager>().GetPanel<PanelInGame>(UiPanelType.InGame);

        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RegisterListener(OnGameStartedMessage);
        QuickCall<OnRageModeActivated>.RegisterListener(OnRageModeActivated);
        QuickCall<OnBoostActivated>.RegisterListener(OnBoostActivated);
        QuickCall<OnNewSkinCreated>.RegisterListener(OnNewAvatarCreated);
        QuickCall<OnRageModeDeactivated>.RegisterListener(OnRageModeDeactivated);
        
        // The start and reload handlers call Reset on these counters, so they are built here.
        _currentSessionScore = new HashInt(0);
        _collectedCoins = new HashInt(0);
        _currentDistance = new HashInt(0);
    }

    public void AddCoin(int amount)
    {
        _collectedCoins.Value += amount;
        _inGameUI.UpdateCoinLabel(_collectedCoins.Value);
    }

    public void AddScore(int amount, bool ignoreFx = false)
    {
        // Zero returns early, so no popup appears and the goals are not checked again.
        if (amount == 0)
            return;

        // The popup and the total both use the multiplied amount, so 5 becomes 10 under double
        // score.
        amount *= _scoreMultiplier;

        
        if (!ignoreFx)
        {
            MSingleton<FxManager>.Instance.CreateScoreFx(amount.ToString());
        }
        
        _currentSessionScore.Value += amount;
        _inGameUI.UpdateScoreLabel(_currentSessionScore.Value);


        if (hasTournaamentGoal)
        {
            // With a goal of 1000 and a session score of 950, this shows 50 to go. At 1000 or more
            // the flag is cleared, so OnLeadingTournament runs once for that goal.
            int countToGo = tournamentGoal.score - _currentSessionScore.Value;

            if (countToGo > 0)
            {
                _inGameUI.UpdateTournamentGoalCounter(countToGo.ToString());
            }
            else
            {
                hasTournaamentGoal = false;
                _inGameUI.OnLeadingTournament();
            }
        }

        if (currentSocialGoal != null)
        {
            // Only one friend goal advances per call, even if the new score already passes the
            // next one. That one is checked on the following AddScore.
            int countToGo = currentSocialGoal.score - _currentSessionScore.Value;
            
            if (countToGo > 0)
            {
                _inGameUI.UpdateSocialGoalCounter(countToGo.ToString());
            }
            else
            {
                
                GiveRewardForBeatenSocialGoal(currentSocialGoal);
                SetNextSocialGoal();

            }
        }
        
    }

    public void AddRageModePart(RageModePowerupType type)
    {
        _powerUpManager.AddRageModePart(type); 
    }

    public void ActivateActiveAbility()
    {
        // Points are read from the inventory on each press. CanBeActivated is asked only when at
        // least one point exists.
        int actionPoints = MSingleton<GameData>.Instance.playerInventory.GetItemQuantity(_actionPointsShortCode);
        if (actionPoints > 0)
        {
            if (_currentAbility.CanBeActivated())
            {
                _currentAbility.Activate();
                // One point is taken locally, and the returned remainder feeds the counter. The
                // same consumption is sent to the backend, and the cooldown bar drops to 0.
                int amountLeft = MSingleton<GameData>.Instance.playerInventory.ConsumeItemInInventoryLocally(_actionPointsShortCode, 1);
                MSingleton<BackendController>.Instance.ConsumeVirtualGoods(_actionPointsShortCode, 1);

                _inGameUI.SetActionPointsCount(amountLeft);
                _inGameUI.SetAbilityBarvalue(0f);
            }
            else
            {
                MSingleton<PopupManager>.Instance.CreateInfoPopup("can't be activated");
            }
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup("No Action Points!");
        }
    }

    public void ActivateActiveAbilityWithoutQuantityCheck()
    {
        // This activates with no inventory check and no point consumption. _currentAbility has to
        // be set already by OnNewAvatarCreated.
        _currentAbility.Activate();
    }

    public void DeactivateCurrentAbility()
    {
        // Unity's null check lets this run before any ability has been assigned.
        if (_currentAbility)
        {
            if (_currentAbility.IsActivated())
                _currentAbility.Deactivate();
        }
    }

    public bool IsAbilityActivated(ActiveAbilityType type)
    {
        // This expects an ability to be assigned already. There is no null check here or in
        // GetCurrentAbilityType.
        return _currentAbility.type == type && _currentAbility.IsActivated();
    }

    public ActiveAbilityType GetCurrentAbilityType()
    {
        return _currentAbility.type;
    }

    public void OnMagnetCollected()
    {
        _powerUpManager.ActivateSinglePowerup(SinglePowerupType.Magnet);
    }

    public void OnDoubleScoreCollected()
    {
        // Only OnDoubleScoreDeactivated or a reload sets the multiplier back to 1.
        _scoreMultiplier = 2;
        _powerUpManager.ActivateSinglePowerup(SinglePowerupType.DoubleScore);
    }

    public void OnDoubleScoreDeactivated()
    {
        _scoreMultiplier = 1;
    }

    public void OnRandomBoostCollected(bool secondTry = false)
    {
        // With int bounds, Random.Range leaves out the max, so the roll is 0 to 100 inclusive.
        var randomValue = Random.Range(0, 101);

        var balance = MSingleton<GameData>.Instance.currentBalance;

        int adittionalChanceForSecondTry = 0;
        if (secondTry)
        {
            int numberOfOptions = System.Enum.GetNames(typeof(SinglePowerupType)).Length;
            // On a retry, the share left over after magnet and double score is split by the number
            // of SinglePowerupType names and added to both thresholds. For example, chances of 30
            // and 30 with two names give 20, so magnet wins below 50 and double score below 80.
            adittionalChanceForSecondTry = (100 - (balance.chanceToGetMagent + balance.chanceToGet2xScore)) / numberOfOptions;
        }

        if (randomValue < balance.chanceToGetMagent + adittionalChanceForSecondTry)
        {
            OnMagnetCollected();
        }
        else if (randomValue < balance.chanceToGetMagent + balance.chanceToGet2xScore + adittionalChanceForSecondTry)
        {
            OnDoubleScoreCollected();
        }
        else 
        {
            // A roll at or above both thresholds gives a mystery box until the per-session cap is
            // reached. After that the method calls itself with the bonus, and again for each roll
            // that lands above the thresholds.
            if (_collectedMysteryBoxes < balance.maxNumberOdMysteryBoxesPerSession)
            {
                _inGameUI.ShowInfoAnimation("_MYSTERY_BOX", Language.Get("_MYSTERY_BOX"));

                _collectedMysteryBoxes++;
            }
            else
            {
                OnRandomBoostCollected(true);
            }
        }
    }
   

    public SesionResultData OnGameOver()
    {
        _isGameSesionInProgress = false;

        // For example, 40 coins at a scoreCoin of 10 add 400, so an in-run score of 5000 totals
        // 5400.
        int scoreCoins = _collectedCoins.Value * MSingleton<GameData>.Instance.currentBalance.scoreCoin;
        int scoreTotal = _currentSessionScore.Value  + scoreCoins;



        SesionResultData data = new SesionResultData();
        data.mysteryBoxesToClaim = _collectedMysteryBoxes;
            data.scoreInGame = _currentSessionScore;
            data.scoreCoins = new HashInt(scoreCoins);
            
            data.scoreTotal = new HashInt(scoreTotal);
            data.coinsAmount = _collectedCoins;

        // Analytics get the raw coin count and the total that includes the coin score.
        AnalyticsManager.SendOnGameOver(_collectedCoins.Value,_currentDistance.Value, scoreTotal, _totalNumberOfActivatedRageModes, _totalNumberOfActivatedBoosts, _totalSesionTime);

        // The stored top score changes only when this total beats it.
        if (MSingleton<GameData>.Instance.TopScore < scoreTotal)
        {
            MSingleton<GameData>.Instance.SetTopScore(scoreTotal);
        }

        return data;
    }

    public int GetCurrentReviveCost()
    {
        return _currentReviveTokenCost;
    }

    public void IncreaseReviveCost()
    {
        _currentReviveTokenCost *= 2;
    }

    private void OnFriendsResultsDownloaded(GetLeaderBoardDataResponse o)
    {

        // A failed request hides the goal bar and leaves the previous goal list as it was.
        if (!o.success)
        {
            _inGameUI.SetSocialBarVisibility(false);
            return;
        }

        socialGoals.Clear();

        // Entries are added from last to first, so socialGoals[0] is the leaderboard's final
        // entry.
        for (int i = o.leaderboard.Count-1; i > -1; i--)
        {
            socialGoals.Add(new SocialScoreGoal(o.leaderboard[i].externalIds.FB, o.leaderboard[i]._SCORE,o.leaderboard[i].userId, o.leaderboard[i].userName));
        }

        SetNextSocialGoal();
    }

    public void SetNextSocialGoal()
    {
        // get new social goal
        if (currentSocialGoalID < socialGoals.Count)
        {
            currentSocialGoalID++;
            currentSocialGoal = socialGoals[currentSocialGoalID-1];
            _inGameUI.SetSocialBarVisibility(true);
            _inGameUI.SetNewSocialGoalAvatar(currentSocialGoal.friendFbID);
           
        }
        else
        {
            _inGameUI.SetSocialBarVisibility(false);
            currentSocialGoal = null;
        }

       
    }

    private void GiveRewardForBeatenSocialGoal(SocialScoreGoal beatenSocialGoal)
    {
        Debug.LogError("Give free shield ? ");
    }

    private void OnNewAvatarCreated(OnNewSkinCreated o)
    {
        // The previous ability stops driving the bar, and a reselected one is not bound twice.
        if (_currentAbility != null)
            _currentAbility.cooldownStatusChanged -= _inGameUI.SetAbilityBarvalue;
        _currentAbility = _powerUpManager.GetAbility(o.skinAbility);
        _currentAbility.cooldownStatusChanged += _inGameUI.SetAbilityBarvalue;
        // The icon key is "Ability_" followed by the ability type's name.
        _inGameUI.SetAbilityIcon(MSingleton<GameData>.Instance.GetIcon("Ability_" + _currentAbility.type));
    }

    private void OnGameStartedMessage(OnGameStartedMessage o)
    {
        int abilityAmountInInventory = MSingleton<GameData>.Instance.playerInventory.GetItemQuantity(_actionPointsShortCode);
        _inGameUI.SetActionPointsCount(abilityAmountInInventory);

        // The bar starts full when at least one point exists and empty otherwise.
        _inGameUI.SetAbilityBarvalue(abilityAmountInInventory > 0 ? 1 : 0);

        DeactivateCurrentAbility();
        _currentSessionScore.Reset(0);
        // Only score and coins reset here. Distance, session time, mystery boxes, the multiplier
        // and the rage and boost counts are reset by OnReloadGame.
        _collectedCoins.Reset(0);

        _isGameSesionInProgress = true;

        // set time counter
        CancelInvoke("SesionTimeCounter");
        // Cancelling first keeps a single once-per-second timer even if a run starts twice without
        // a reload.
        InvokeRepeating("SesionTimeCounter", 1, 1);

        currentSocialGoal = null;
        currentSocialGoalID = 0;
        // Goals are cleared before the requests below fill them again from their callbacks.
        tournamentGoal = null;
        hasTournaamentGoal = false;

        _currentReviveTokenCost = 1;

        MSingleton<BackendController>.Instance.GetFriendLeaderBoard(OnFriendsResultsDownloaded );

        // The daily tournament takes two requests: first the player's tournament, then its
        // leaderboard. A failure or a missing tournament leaves no tournament goal.
        MSingleton<BackendController>.Instance.GetPlayerTournament(TournamentNames.daily, (GetTournamentDataResponse tournamentResponse) => {
            if (!tournamentResponse.success)
            {
                return;
            }

            if (tournamentResponse.tournament != null)
            {
                MSingleton<BackendController>.Instance.GetTournamentLeaderboardData(tournamentResponse.tournament.leaderboardId, (GetLeaderBoardDataResponse leaderboardData) => 
                {
                    if (!leaderboardData.success)
                    {
                        return;
                    }
                    
                    if (leaderboardData.leaderboard != null && leaderboardData.leaderboard.Count > 0)
                    {
                        // The first leaderboard entry becomes the goal. Its FB id is null when the
                        // entry has no external ids.
                        tournamentGoal = new SocialScoreGoal(leaderboardData.leaderboard[0].externalIds != null ? leaderboardData.leaderboard[0].externalIds.FB : null, 
                            leaderboardData.leaderboard[0]._SCORE, leaderboardData.leaderboard[0].userId,
                            leaderboardData.leaderboard[0].userName);

                        hasTournaamentGoal = true;
                        _inGameUI.EnableTournamentSocialGoal(tournamentGoal);
                    }
                });
            }
            
        });



    }

    private void OnReloadGame(ReloadGameMessage obj)
    {
        // Reload sets every counter and goal back to its starting value, stops the time ticker and
        // marks the run as not in progress.
        DeactivateCurrentAbility();
        
        _currentSessionScore.Reset(0);
        StopCoroutine("ActivateShieldDelayed");

        _isGameSesionInProgress = false;
        CancelInvoke("SesionTimeCounter");

        _totalSesionTime = 0;
        _collectedMysteryBoxes = 0;
        _scoreMultiplier = 1;
        _currentDistance.Value = 0;
        _collectedCoins.Reset(0);
        _inGameUI.UpdateCoinLabel(_collectedCoins.Value);

        _totalNumberOfActivatedRageModes = 0;
        _totalNumberOfActivatedBoosts = 0;

        currentSocialGoal = null;
        currentSocialGoalID = 0;
        tournamentGoal = null;
        hasTournaamentGoal = false;

        MSingleton<GameData>.Instance.skinManagement.RegenerateSkinInventory();

        MSingleton<BackendController>.Instance.UpdateLastTournamentWiner(null);

    }

    private void SesionTimeCounter()
    {
        _totalSesionTime++;
    }

    public void OnPlayerPositionUpdated(float playerXPosition)
    {
        // With a stored distance of 10 and x at 12.7, currentPos is 12, so 2 × scoreDistance is
        // added without a popup and then multiplied in AddScore. Moving back or staying put adds
        // nothing.
        int currentPos = (int)playerXPosition;

        if (_currentDistance.Value < currentPos)
        {
            int managedbleDistance = currentPos - _currentDistance.Value;

            AddScore(managedbleDistance * MSingleton<GameData>.Instance.currentBalance.scoreDistance, true);

            _currentDistance.Value = currentPos;
        }
    }

    /// <summary>
    /// Keeps the name of the level pattern the player is in, as its PetternInfo marker reports it.
    /// </summary>
    public void SetCurrentPatternName(string patternName)
    {
        _currentPatternName = patternName;
    }

    public void OnPlayerKilled(string patternName)
    {
        // This sends the pattern name passed in, not the one kept by SetCurrentPatternName.
        AnalyticsManager.SendOnPlayerKilled(patternName, _totalSesionTime);
    }

    // ======== PRIVATE ============

    private void OnRageModeActivated(OnRageModeActivated o)
    {
        // Rage mode ends and clears a running ability and hides its widget. OnRageModeDeactivated
        // shows the widget again only if action points remain.
        if (_currentAbility.IsActivated())
        {
            _currentAbility.ForceDeactivateAndClear();
        }

        _inGameUI.ShowHideAbilityUI(false);
       

        _totalNumberOfActivatedRageModes++;
    }

    private void OnRageModeDeactivated(OnRageModeDeactivated o)
    {
        int actionPoints = MSingleton<GameData>.Instance.playerInventory.GetItemQuantity(_actionPointsShortCode);
        if (actionPoints > 0)
        {
            
            _inGameUI.ShowHideAbilityUI(true);
        }
        
    }

    private void OnBoostActivated(OnBoostActivated o)
    {
        _totalNumberOfActivatedBoosts++;
    }
    
    private void OnApplicationQuit()
    {
        // The flag is true only between OnGameStartedMessage and OnGameOver or a reload, so
        // quitting outside a run sends nothing.
        if (_isGameSesionInProgress)
        {
            AnalyticsManager.SendOnSesionCanceledByUser(_totalSesionTime);
        }
    }

    private void OnDestroy()
    {
        // Removes the six listeners registered in Awake.
        QuickCall<OnRageModeDeactivated>.RemoveListner(OnRageModeDeactivated);
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RemoveListner(OnGameStartedMessage);
        QuickCall<OnRageModeActivated>.RemoveListner(OnRageModeActivated);
        QuickCall<OnBoostActivated>.RemoveListner(OnBoostActivated);
        QuickCall<OnNewSkinCreated>.RemoveListner(OnNewAvatarCreated);
    }
}

/// <summary>
/// Result of one run, as filled by OnGameOver.
/// </summary>
public class SesionResultData
{
    public int mysteryBoxesToClaim;
    public HashInt scoreInGame;
    public HashInt scoreCoins;
    public HashInt scoreTotal;
    public HashInt coinsAmount;
    public HashInt summOfScoreAndCoins;
}

/// <summary>
/// One leaderboard entry used as a score goal. It is serializable so its public fields can show in
/// the Inspector.
/// </summary>
[System.Serializable]
public class SocialScoreGoal
{
    public string friendFbID;
    public int score; // score to beat
    public string userID;
    public string userName;

    public SocialScoreGoal(string friendFbID, int score, string userID, string userName)
    {
        this.friendFbID = friendFbID;
        this.score = score;
        this.userID = userID;
        this.userName = userName;
    }
}
