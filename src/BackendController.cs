/*
 * Wraps backend API calls behind one persistent singleton and runs the login sequence. Login by
 * token or by device stores the caller's callback and then chains asynchronous steps: an optional
 * user-name prompt, account details, store inventory, and the last daily tournament winner. Each
 * step writes its result into GameData. A failing step ends the chain by calling the stored
 * callback with false and a tag naming that step; only the final step calls it with true. Most
 * other methods pass straight through to BackendApiCalls or BackendTournamentApiCalls, and two
 * listeners forward backend push messages to the popup and social message systems.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

using System.Collections.Generic;

using GameSparks.Api.Messages;
using GameSparks.Api.Responses;

using GameSparks.Core;

public class BackendController : MSingleton<BackendController>
{
    [HideInInspector]
    public bool backendAvailable;
    /// <summary>
    /// Filled from account details; stays 0 until that step succeeds.
    /// </summary>
    int backendVersion;

    public int BackendVersion
    {
        get
        {
            return backendVersion;
        }
    }

    /// <summary>
    /// Shared by every step of the login chain. A second login started before the first finishes
    /// replaces it, so only the later caller gets an answer.
    /// </summary>
    private Action<bool, string> _loginCallback;

    public override void Awake()
    {
        // Removed again in OnDestroy, so a destroyed instance stops receiving availability
        // changes.
        GS.GameSparksAvailable += OnGameSparksAvailable;
        base.Awake();
    }

    private void OnGameSparksAvailable(bool succes)
    {
        backendAvailable = succes;
    }

    public void InitializeBackendConnection(string userToken, Action<bool, string> callback)
    {
        _loginCallback = callback;
        BackendApiCalls.Login(userToken, OnLoginDone);
    }

    public void InitializeBackendConnectionDevice(Action<bool, string> callback)
    {
        _loginCallback = callback;
        BackendApiCalls.LoginWithDevice(OnDeviceConneted);
    }

    /// <summary>
    /// A failed device login reports with the same #OnLoginDone tag as a token login. New players,
    /// or players without a display name, must first choose a name in the popup. The chain then
    /// resumes in SetUserName, and the login callback is not called until then.
    /// </summary>
    private void OnDeviceConneted(LoginResponse data)
    {
        if (!data.success)
        {
            _loginCallback(false, "#OnLoginDone " + data.errorMessage);
            return;
        }

        if (data.newPlayer || String.IsNullOrEmpty(data.displayName))
        {
            PopupManager.Instance.CreatePopup(PopupType.SetUserName, new SetUserNamePopupData((newName) => SetUserName(newName)));
        }
        else
        {
            GetAccountDetails();
        }
    }
    /// <summary>
    /// Public so the name popup's callback can continue the login chain. A successful change moves
    /// on to account details.
    /// </summary>
    public void SetUserName(string newDisplayName)
    {
        BackendApiCalls.SetNewUserName(newDisplayName, OnUserDisplaySetDone);
    }

    private void OnUserDisplaySetDone(ChangeNameResponse response)
    {
        if (response.success)
        {
            GetAccountDetails();
        }
        else
        {
            // Only the step tag is passed on here, not the backend's error text.
            _loginCallback(false, "#SetName ");
        }
    }
    public void OnLoginDone(LoginResponse data)
    {
        if (data.success)
        {
            GetAccountDetails();
        }
        else
        {
            _loginCallback(false, "#OnLoginDone " + data.errorMessage);
        }
    }

    private void GetAccountDetails()
    {
        BackendApiCalls.GetAccountDetails(OnAccountDetailsDownloaded);
    }

    /// <summary>
    /// The backend version is stored before the account data goes to GameData. A
    /// WRONG_CLIENT_VERSION error opens the update popup and returns without calling the login
    /// callback. Any other error fails the login.
    /// </summary>
    private void OnAccountDetailsDownloaded(GetAccountDetailsResponse data)
    {
        if (data.success)
        {
            backendVersion = data.backedVersion;
            Debug.Log("backendVersion: " + backendVersion);
            GameData.Instance.SetAccountDetails(data);
            GetCurrentStoreInventory();
        }
        else
        {
            if (data.errorId == ConstData.Errors.WRONG_CLIENT_VERSION)
            {
                Debug.LogError("There is new Version available...");
                PopupManager.Instance.CreatePopup(PopupType.UpdateGame, new UpdatePopupData());
                return;
            }

            _loginCallback(false, "#OnAccountDetailsDownloaded");
        }
    }

    private void GetCurrentStoreInventory()
    {
        BackendApiCalls.GetListOfVirtualGoods(OnStoreInventoryDownloaded);
    }


    private void OnStoreInventoryDownloaded(GetListOfVirtualGoodsResponse data)
    {
        if (data.success)
        {
            GameData.Instance.SetShopInventory(data.inventoryItems);

            // The tournament step is last in the chain; OnBackentInitialized then completes the
            // login.
            UpdateLastTournamentWiner(OnBackentInitialized);
        }
        else
        {
            _loginCallback(false, "#OnOnStoreInventoryDownloaded");
        }
    }


    /// <summary>
    /// Also public, so the winner can be refreshed on its own. The stored winner changes only when
    /// the response holds both a tournament and a winner. The callback runs either way and may be
    /// null.
    /// </summary>
    public void UpdateLastTournamentWiner(Action callback)
    {
        BackendController.Instance.GetLastFinishedTournament(TournamentNames.daily, (response) =>
        {
            if (response.tournament != null && response.tournament.winner != null)
            {
                GameData.Instance.lastTournamentWinner = response.tournament.winner;
            }
            if (callback != null)
            {
                callback();
            }
        });
    }
    /// <summary>
    /// Rebuilds the skin inventory once the shop inventory and account items are in GameData, hooks
    /// up the push-message listeners, and then reports success with an empty message.
    /// </summary>
    private void OnBackentInitialized()
    {
        GameData.Instance.skinManagement.RegenerateSkinInventory();
        // Removed first, so a second login in the session does not add them twice.
        NewHighScoreMessage.Listener -= HighScoreMessageHandler;
        FriendMessage.Listener -= FriendMessageHandler;
        NewHighScoreMessage.Listener += HighScoreMessageHandler;
        FriendMessage.Listener += FriendMessageHandler;

        _loginCallback(true, string.Empty);
    }

    /// <summary>
    /// An item without a currency code is logged and rejected, and its callback is never invoked.
    /// </summary>
    public void PurchaseVirtualItem(ShopInventory.ShopItem item, int amount, Action<PruchaseItemResponse> callback)
    {
        if (String.IsNullOrEmpty(item.currencyCode))
        {
            Debug.LogError("Cant Recoognize currency");
            return;
        }

        BackendApiCalls.PurchaseVirtualGoods(item.shortCode, amount, item.currencyCode, callback);
    }

    public void ClaimSingleUseBonus(string bonusID, Action<bool> callback)
    {
        BackendApiCalls.ClaimSingleUseBonus(bonusID, callback);
    }

    public static void SaveSelectedSkin(string skinID, Action<bool, string> callback)
    {
        BackendApiCalls.SaveSelectedSkin(skinID, callback);
    }

    public static void ApplyCoupon(string couponCode, Action<bool, string> callback)
    {
        BackendApiCalls.ApplyCoupon(couponCode, callback);
    }

    public void ConsumeVirtualGoods(string shortCode, int amount)
    {
        BackendApiCalls.ConsumeVirtualGoods(shortCode, amount);
    }

    public void OnGameOverRequest(int coins, int tokens, int score, Action<OnGameOverResponse> callback)
    {
        BackendApiCalls.OnGameOverRequest(coins, tokens, score, callback);
    }


    public void GetGlobalLeaderBoard(Action<GetLeaderBoardDataResponse> callback)
    {
        BackendApiCalls.GetGlobalLeaderboardData(callback);
    }

    public void GetFriendLeaderBoard(Action<GetLeaderBoardDataResponse> callback)
    {
        BackendApiCalls.GetFriendLeaderboardData(callback);
    }

    public void GetTournamentLeaderboardData(string leaderBoardName, Action<GetLeaderBoardDataResponse> callback)
    {
        BackendApiCalls.GetTournamentLeaderboardData(leaderBoardName, callback);
    }

    public void RemovePlayer(Action<bool> callback)
    {
        BackendApiCalls.RemovePlayer(callback);
    }

    public void AddCurrency(int coins, int tokens)
    {
        BackendApiCalls.AddCurrency(coins, tokens);
    }

    public void ConsumeCurrency(int coins, int tokens)
    {
        BackendApiCalls.ConsumeCurrency(coins, tokens);
    }

    /// <summary>
    /// Turns a high-score push into an OnNewLeaderboardTopScoreMessage carrying the summary.
    /// PopupManager listens for it and shows it as an info popup.
    /// </summary>
    private void HighScoreMessageHandler(NewHighScoreMessage _message)
    {
        QuickCall<OnNewLeaderboardTopScoreMessage>.Invoke(new OnNewLeaderboardTopScoreMessage(_message.Summary));
    }

    /// <summary>
    /// A friend message shows a localized notice and asks the social message manager to refresh its
    /// list.
    /// </summary>
    private void FriendMessageHandler(FriendMessage _message)
    {
        PopupManager.Instance.CreateInfoPopup(Language.Get("_NEW_FRIEND_MESSAGE"));
        SocialMessageManager.Instance.UpdateListOfMessages();
    }

    public void GetSocialMesages(int amount, int offset, Action<GetMessageListResponse> callback)
    {
        BackendApiCalls.GetMessageList(amount, offset, callback);
    }

    /// <summary>
    /// Records the analytics event first, then sends the message data as JSON text.
    /// </summary>
    public void SendHighScoreMessageToFriend(string friendID, SocialMessageData messageData)
    {
        AnalyticsManager.SendFriendMesage();
        string message = JsonUtility.ToJson(messageData);
        BackendApiCalls.SendHighScoreMessageToFriend(friendID, message);
    }

    /// <summary>
    /// A null or empty list is logged and ignored, and onDone is not called in that case.
    /// </summary>
    public void RemoveMessages(List<string> messahesIDs, Action onDone = null)
    {
        if (messahesIDs == null || messahesIDs.Count == 0)
        {
            Debug.LogError("Nothing to remove");
            return;
        }

        BackendApiCalls.RemoveMessages(messahesIDs, onDone);
    }


    public void LogOut()
    {
        BackendApiCalls.LogOut();
    }


    public void ProcessIapPurchase(string itemID, Action<bool, string> callback)
    {
        BackendApiCalls.ProcessIapPurchase(itemID, callback);
    }

    public void ConsumeMysteryBox(string id, int doubled, Action<bool> onConsumed)
    {
        BackendApiCalls.ConsumeMagicBox(id, doubled, onConsumed);
    }



    // Tournaments

    public void GetCurrentTournament(TournamentNames name, Action<GetTournamentDataResponse> callback)
    {
        BackendTournamentApiCalls.GetCurrentTournament(name, callback);
    }

    public void GetLastFinishedTournament(TournamentNames name, Action<GetTournamentDataResponse> callback)
    {
        BackendTournamentApiCalls.GetLastFinishedTournament(name, callback);
    }

    public void GetPlayerTournament(TournamentNames name, Action<GetTournamentDataResponse> callback)
    {
        BackendTournamentApiCalls.GetPlayerTournament(name, callback);
    }

    public void JoinTournament(string tournamentId, Action<bool, string> callback)
    {
        BackendTournamentApiCalls.JoinTournament(tournamentId, callback);
    }

    /// <summary>
    /// The message handlers are unsubscribed only when their events currently have subscribers.
    /// </summary>
    private void OnDestroy()
    {
        GS.GameSparksAvailable -= OnGameSparksAvailable;
        if (NewHighScoreMessage.Listener != null)
            NewHighScoreMessage.Listener -= HighScoreMessageHandler;

        if (FriendMessage.Listener != null)
            FriendMessage.Listener -= FriendMessageHandler;

    }
}
