/*
 * Wraps the GameSparks requests the game uses for login, account data, the shop, purchases,
 * currencies, bonuses, leaderboards and messages. Each public static method builds a request and
 * sends it. In the asynchronous response handler it either turns the reply into one of the game's
 * own response objects for a callback supplied by the caller, or writes the reply straight into
 * shared singletons (MSingleton<GameData>, DailyBonusCounter, PopupManager). Login stores the
 * player's GameSparks id in GameData.userProfileData.GSid, which GetAccountDetails and
 * GetLeaderboardData read later, so a login has to finish before those run. Several handlers send
 * a second request from inside the first one's handler, and the caller's callback fires only when
 * that second reply arrives.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Every member is static. Deriving from MonoBehaviour is what lets ClaimDailyBonus call Unity's
/// Destroy without a qualifier.
/// </summary>
public class BackendApiCalls : MonoBehaviour
{
    /// <summary>
    /// Exchanges a Facebook access token for a GameSparks session and invokes onLoginRequestDone
    /// exactly once, on success or on error, so the callback must not be null. On error only
    /// success and errorMessage are filled, with errorMessage holding the raw error JSON.
    /// </summary>
    public static void Login(string userToken, Action<LoginResponse> onLoginRequestDone)
    {
        new FacebookConnectRequest()
            .SetAccessToken(userToken)
            .Send((response) =>
            {
                LoginResponse loginResponse = new LoginResponse();

                if (!response.HasErrors)
                {
                    // The player id is stored before anything else, because later account and
                    // leaderboard requests identify the player by GSid.
                    MSingleton<GameData>.Instance.userProfileData.GSid = response.UserId;

                    // JsonUtility copies the whole reply into a new LoginResponse, matching fields
                    // by name, and replaces the object created above. That is why success has to
                    // be set after this line and not before.
                    loginResponse = JsonUtility.FromJson<LoginResponse>(response.JSONString);
                    loginResponse.success = true;

                    // Pushes the locally known real name to the server when the server's display
                    // name differs from it. For example, realName "Ann" with DisplayName "ann"
                    // sends a rename, while an empty realName skips the check entirely.
                    if (!string.IsNullOrEmpty(MSingleton<GameData>.Instance.userProfileData.realName) && response.DisplayName != MSingleton<GameData>.Instance.userProfileData.realName)
                    {
                        // The rename passes a null callback, which SetNewUserName accepts. Its
                        // outcome is not awaited, so onLoginRequestDone can run before the rename
                        // completes.
                        BackendApiCalls.SetNewUserName(MSingleton<GameData>.Instance.userProfileData.realName, null);
                    }
                }
                else
                {
                    loginResponse.success = false;
                    loginResponse.errorMessage = response.Errors.JSON;
                }

                onLoginRequestDone(loginResponse);
            });
    }

    /// <summary>
    /// Anonymous device login. It works like Login except that no display name is synchronised, and
    /// it also always calls onDone once, so onDone must be non-null.
    /// </summary>
    public static void LoginWithDevice(Action<LoginResponse> onDone)
    {
        new DeviceAuthenticationRequest().Send((response) =>
        {
            LoginResponse loginResponse = new LoginResponse();

            if (response.HasErrors)
            {
                loginResponse.success = false;
                loginResponse.errorMessage = response.Errors.JSON;
                onDone(loginResponse);
            }
            else
            { 
                // GSid is set only on success. On failure the value from any earlier login stays
                // in place.
                MSingleton<GameData>.Instance.userProfileData.GSid = response.UserId;

                loginResponse = JsonUtility.FromJson<LoginResponse>(response.JSONString);
                loginResponse.success = true;
                onDone(loginResponse);
            }
        });
    }

    /// <summary>
    /// Changes the player's display name on the server. On success the displayName in the result is
    /// the argument that was passed in, not a value read back from the server. onUsernameSet may be
    /// null.
    /// </summary>
    public static void SetNewUserName(string displayName, Action<ChangeNameResponse> onUsernameSet)
    {
        new ChangeUserDetailsRequest()
            .SetDisplayName(displayName)
            .Send((response) =>
            {
                ChangeNameResponse changeNameResponse = new ChangeNameResponse();

                if (response.HasErrors)
                {
                    changeNameResponse.success = false;
                    changeNameResponse.errorMessage = response.Errors.JSON;
                    Debug.Log("Device change name error");
                }
                else
                {
                    changeNameResponse.success = true;
                    changeNameResponse.displayName = displayName;
                }

                if (onUsernameSet != null)
                {
                    onUsernameSet(changeNameResponse);
                }
            });
    }

    /// <summary>
    /// Loads the player's account state in two chained steps: an account details request carrying
    /// the client version, then the "_BEST_PLAYERS" leaderboard entry for the stored GSid. The
    /// shared GameData is updated only when both succeed. onAccountDetailsDownloaded is called
    /// exactly once on every path.
    /// </summary>
    public static void GetAccountDetails(Action<GetAccountDetailsResponse> onAccountDetailsDownloaded)
    {
        GSRequestData data = new GSRequestData();
        // The app version is attached as script data so that server-side logic can read it.
        data.AddString("clientVersion", Application.version);

        new AccountDetailsRequest().SetScriptData(data).Send((response) =>
        {
            GetAccountDetailsResponse accountDetailsResponse = new GetAccountDetailsResponse();

            if (!response.HasErrors)
            {
                List<string> leaderBoards = new List<string>()
                {
                    "_BEST_PLAYERS"
                };

                // Relies on GSid having been set by Login or LoginWithDevice. This nested request
                // is only sent after the account details request succeeds.
                new GetLeaderboardEntriesRequest().SetPlayer(MSingleton<GameData>.Instance.userProfileData.GSid).SetLeaderboards(leaderBoards).Send((responseLeaderBoard) =>
                {
                    if (!responseLeaderBoard.HasErrors)
                    {
                        // The friends list is emptied before it is rebuilt below, so repeated
                        // calls replace the entries instead of appending duplicates.
                        MSingleton<GameData>.Instance.facebookBonuses.friends.Clear();

                        List<MysteryBoxReward> mysteryBoxRewards = new List<MysteryBoxReward>();
                        // When the key is absent the list is null and is skipped, so an empty
                        // reward list still reaches SetMysteryBoxRewards.
                        List<GSData> rawMysteryBoxRewards = response.ScriptData.GetGSDataList("mysteryBoxRewards");

                        if (rawMysteryBoxRewards != null)
                        {
                            foreach (GSData gsData in rawMysteryBoxRewards)
                            {
                                var reward = JsonUtility.FromJson<MysteryBoxReward>(gsData.JSON);
                                // The id arrives as a nested object with an "$oid" member. The
                                // string is read from there and written into the reward's _id
                                // field.
                                reward._id = gsData.GetGSData("_id").GetString("$oid");
                                mysteryBoxRewards.Add(reward);
                            }
                        }

                        MSingleton<GameData>.Instance.SetMysteryBoxRewards(mysteryBoxRewards);

                        GSData dailyData = response.ScriptData.GetGSData("dailyBonusData");
                        if (dailyData != null)
                        {
                            // The wait is given in milliseconds and becomes 0 when missing. For
                            // example, 90000 becomes a TimeSpan of 1 minute 30 seconds for the
                            // daily bonus counter.
                            long timeToGetNextBonus = dailyData.GetNumber("timeToGetNextBonus").GetValueOrDefault(0);
                            TimeSpan timeToGetNextBonusms = TimeSpan.FromMilliseconds(timeToGetNextBonus);
                            MSingleton<DailyBonusCounter>.Instance.UpdateCounter(timeToGetNextBonusms);

                            int claimed = dailyData.GetInt("claimed").GetValueOrDefault(0);
                        }

                        // Both Facebook bonus flags count as not claimed when the server omits
                        // them.
                        MSingleton<GameData>.Instance.facebookBonuses.likeClaimed = response.ScriptData.GetBoolean("FacebookLikeBonusClaimed").GetValueOrDefault(false);
                        MSingleton<GameData>.Instance.facebookBonuses.loginClaimed = response.ScriptData.GetBoolean("bonus_FBLogin").GetValueOrDefault(false);

                        List<GameData.FacebookFriendsBonusInfo> facebookFriendsBonusesInfo = new List<GameData.FacebookFriendsBonusInfo>();
                        List<GSData> friendBonuses = response.ScriptData.GetGSDataList("bonus_fbFriendsInfo");

                        if (friendBonuses != null)
                        {
                            foreach (GSData gsData in friendBonuses)
                            {
                                GameData.FacebookFriendsBonusInfo info = JsonUtility.FromJson<GameData.FacebookFriendsBonusInfo>(gsData.JSON);
                                facebookFriendsBonusesInfo.Add(info);
                            }
                        }

                        var bonuses = MSingleton<GameData>.Instance.facebookBonuses;
                        foreach (var friend in facebookFriendsBonusesInfo)
                        {
                            var item = new GameData.FacebookBonuses.Friends(friend);

                            // Whether a friend bonus is claimed is looked up in ScriptData under
                            // the friend item's own id as the key. A missing key means not
                            // claimed.
                            item.isClaimed = response.ScriptData.GetBoolean(item.id).GetValueOrDefault(false);

                            bonuses.friends.Add(item);
                        }

                        // Claims the Facebook login bonus automatically when it is unclaimed and
                        // the game is connected to Facebook. The claim runs in parallel, so
                        // loginClaimed only turns true later, inside OnFacebookLoginBonusClaimed.
                        if (!MSingleton<GameData>.Instance.facebookBonuses.loginClaimed && GameData.IS_CONNECTED_TO_FACBOOK)
                        {
                            ClaimSingleUseBonus("bonus_FBLogin", OnFacebookLoginBonusClaimed);
                        }

                        // The "_BEST_PLAYERS" entry is missing for a player with no score yet; a
                        // missing entry, like a missing _SCORE, is a top score of 0.
                        GSData bestPlayersEntry = responseLeaderBoard.BaseData.GetGSData("_BEST_PLAYERS");
                        // The score arrives as a long and is cast to int.
                        int currentTopScore = bestPlayersEntry == null ? 0 : (int)bestPlayersEntry.GetNumber("_SCORE").GetValueOrDefault(0);

                        accountDetailsResponse.currentTopScore = currentTopScore;
                        // backedVersion becomes -1 when the server sends none.
                        accountDetailsResponse.backedVersion = response.ScriptData.GetInt("backedVersion").GetValueOrDefault(-1);

                        // Every currency listed in ConstData.CURRENCIES gets an entry, with 0 for
                        // any currency the server does not report.
                        foreach (string currency in ConstData.CURRENCIES)
                        {
                            accountDetailsResponse.currencies.Add(currency, (int)(response.Currencies.GetNumber(currency).GetValueOrDefault(0)));
                        }

                        // Each key in the player's virtual goods becomes an inventory item whose
                        // count is the value converted to int.
                        foreach (KeyValuePair<string, object> item in response.VirtualGoods.BaseData)
                        {
                            accountDetailsResponse.items.Add(new PlayerInventory.PlayerInventoryItem(item.Key, Convert.ToInt32(item.Value)));
                        }

                        accountDetailsResponse.success = true;
                        onAccountDetailsDownloaded(accountDetailsResponse);
                    }
                    else
                    {
                        // A leaderboard failure reports success false without setting errorId.
                        accountDetailsResponse.success = false;
                        Debug.LogError(response);
                        onAccountDetailsDownloaded(accountDetailsResponse);
                    }
                });
            }
            else
            {
                accountDetailsResponse.success = false;
                Debug.LogError(response);
                // Only a failed account details request carries the server's errorId back to the
                // caller.
                accountDetailsResponse.errorId = response.Errors.GetString("errorId");
                onAccountDetailsDownloaded(accountDetailsResponse);
            }
        });
    }

    /// <summary>
    /// Completion handler for the automatic Facebook login bonus claim. On failure the flag stays
    /// false, so the next GetAccountDetails tries the claim again.
    /// </summary>
    private static void OnFacebookLoginBonusClaimed(bool succes)
    {
        if (succes)
        {
            MSingleton<GameData>.Instance.facebookBonuses.loginClaimed = true;
        }
    }

    /// <summary>
    /// Fetches the enabled shop items and turns each one into a ShopItem. On error only success
    /// false is reported, and inventoryItems is not assigned.
    /// </summary>
    public static void GetListOfVirtualGoods(Action<GetListOfVirtualGoodsResponse> onVirtualGoodsDownloaded)
    {
        new ListVirtualGoodsRequest()
            .SetIncludeDisabled(false)
            .Send((response) =>
            {
                GetListOfVirtualGoodsResponse getListOfVirtualGoodsResponse = new GetListOfVirtualGoodsResponse();

                if (!response.HasErrors)
                {
                    GSEnumerable<ListVirtualGoodsResponse._VirtualGood> items = response.VirtualGoods;

                    getListOfVirtualGoodsResponse.inventoryItems = new List<ShopInventory.ShopItem>();
                    getListOfVirtualGoodsResponse.success = true;

                    foreach (ListVirtualGoodsResponse._VirtualGood item in items)
                    {
                        string currencyCode = string.Empty;
                        int currencyPrice = 0;

                        // An item's price is the first currency, in ConstData.CURRENCIES order,
                        // with a non-zero cost. For example, if the first listed currency costs 0
                        // and the next costs 5, the item is priced at 5 in that next currency. If
                        // every cost is zero, currencyCode stays empty and the price stays 0.
                        foreach (string currency in ConstData.CURRENCIES)
                        {
                            long cost = item.CurrencyCosts.GetNumber(currency).GetValueOrDefault(0);

                            if (cost != 0)
                            {
                                currencyCode = currency;
                                currencyPrice = (int)cost;
                                break;
                            }
                        }

                        ShopInventory.ShopItem shopItem = new ShopInventory.ShopItem()
                        {
                            name = item.Name,
                            shortCode = item.ShortCode,
                            tag = item.Tags,
                            maxQuantity = item.MaxQuantity,
                            currencyCode = currencyCode,
                            currencyPrice = currencyPrice
                        };

                        getListOfVirtualGoodsResponse.inventoryItems.Add(shopItem);
                    }

                    onVirtualGoodsDownloaded(getListOfVirtualGoodsResponse);
                }
                else
                {
                    getListOfVirtualGoodsResponse.success = false;
                    onVirtualGoodsDownloaded(getListOfVirtualGoodsResponse);
                }
            });
    }

    /// <summary>
    /// Buys shortCode with currencyCode on the server. Local state changes only on success, and the
    /// callback is always called once.
    /// </summary>
    public static void PurchaseVirtualGoods(string shortCode, int amount, string currencyCode, Action<PruchaseItemResponse> callback)
    {
        new BuyVirtualGoodsRequest()
            .SetCurrencyShortCode(currencyCode)
            .SetQuantity(amount)
            .SetShortCode(shortCode)
            .Send((response) =>
            {
                PruchaseItemResponse pruchaseItemResponse = new PruchaseItemResponse();

                if (!response.HasErrors)
                {
                    // The result is parsed from the whole reply JSON, so boughtItems,
                    // currencyShortCode and currencyConsumed come from the server, not from this
                    // method's arguments.
                    pruchaseItemResponse = JsonUtility.FromJson<PruchaseItemResponse>(response.JSONString);
                    pruchaseItemResponse.succes = true;

                    MSingleton<GameData>.Instance.playerInventory.AddItemsToInventory(pruchaseItemResponse.boughtItems);
                    // Local balances are reduced by the amount the server reports as consumed,
                    // which keeps them in step without a second request.
                    MSingleton<GameData>.Instance.ConsumeCurrenciesLocally(pruchaseItemResponse.currencyShortCode, pruchaseItemResponse.currencyConsumed);
                }
                else
                {
                    pruchaseItemResponse.succes = false;
                }

                callback(pruchaseItemResponse);
            });
    }

    /// <summary>
    /// Claims a one-time bonus by its id through a custom server event. On success the local coin
    /// and token totals are overwritten with the current totals the server returns, and a missing
    /// total becomes 0. callback must be non-null and is called once.
    /// </summary>
    public static void ClaimSingleUseBonus(string bunusID, Action<bool> callback)
    {
        new LogEventRequest().SetEventKey("_CLAIM_SINGLE_USE_BONUS").SetEventAttribute("_BONUS_ID", bunusID).Send((response) =>
        {
            if (!response.HasErrors)
            {
                int coins = (int)response.ScriptData.GetNumber("CurrentCoins").GetValueOrDefault(0);
                int tokens = (int)response.ScriptData.GetNumber("CurrentTokens").GetValueOrDefault(0);

                Dictionary<string, int> currecnties = new Dictionary<string, int>()
                    { { "_COINS", coins }, { "_TOKENS", tokens } };
                MSingleton<GameData>.Instance.SetCurrencies(currecnties);

                callback(true);
            }
            else
            {
                Debug.LogError(response.Errors.JSON);
                callback(false);
            }
        });
    }

    /// <summary>
    /// Stores the chosen skin on the server. The callback is optional and gets (true, empty string)
    /// on success or (false, error JSON) on failure.
    /// </summary>
    public static void SaveSelectedSkin(string skinID, Action<bool, string> callback)
    {
        new LogEventRequest().SetEventKey("_SELECT_SKIN").SetEventAttribute("_SKIN_ID", skinID).Send((response) =>
        {
            if (!response.HasErrors)
            {
                if (callback != null)
                {
                    callback(true, string.Empty);
                }
            }
            else
            {
                Debug.LogError(response.Errors.JSON);

                if (callback != null)
                {
                    callback(false, response.Errors.JSON);
                }
            }
        });
    }

    /// <summary>
    /// Redeems a promo code. A successful redemption overwrites local coins and tokens with the
    /// server's current totals. callback is required and gets the error JSON on failure.
    /// </summary>
    public static void ApplyCoupon(string couponCode, Action<bool, string> callback)
    {
        new LogEventRequest().SetEventKey("_ACTIVATE_PROMO_CODE").SetEventAttribute("promoCode", couponCode).Send((response) =>
        {
            if (!response.HasErrors)
            {
                int coins = (int)response.ScriptData.GetNumber("CurrentCoins").GetValueOrDefault(0);
                int tokens = (int)response.ScriptData.GetNumber("CurrentTokens").GetValueOrDefault(0);

                MSingleton<GameData>.Instance.SetCurrencies(new Dictionary<string, int>() { { "_COINS", coins }, { "_TOKENS", tokens } });

                callback(true, string.Empty);

            }
            else
            {
                callback(false, response.Errors.JSON);
            }
        });
    }

    /// <summary>
    /// Sends the Google Play signature and signed data for validation. shortCode is not sent to the
    /// server; it is only handed back through the callback so the caller knows which item the
    /// result belongs to.
    /// </summary>
    public static void PurchaseIapGoodsAndroid(string shortCode, string signature, string signedData, Action<bool, string> callback)
    {
        new GooglePlayBuyGoodsRequest().SetSignature(signature).SetSignedData(signedData).Send((response) =>
        {
            OnPurchasedIap(response, shortCode, callback);
        });
    }

    /// <summary>
    /// The iOS counterpart of the Android method: the store receipt is sent, and the shared handler
    /// processes the reply.
    /// </summary>
    public static void PurchaseIapGoodsIos(string shortCode, string receipt, Action<bool, string> callback)
    {
        new IOSBuyGoodsRequest().SetReceipt(receipt).Send((response) =>
        {
            OnPurchasedIap(response, shortCode, callback);
        });
    }

    /// <summary>
    /// Shared result handler for both store purchases. Unlike the event-based methods, it adds the
    /// granted amounts to the local balances instead of replacing the totals, and only for
    /// currencies present in CurrenciesAdded. For example, CurrenciesAdded {_COINS: 500} adds 500
    /// coins and leaves tokens unchanged.
    /// </summary>
    private static void OnPurchasedIap(BuyVirtualGoodResponse response, string itemShortCode, Action<bool, string> callback)
    {
        if (!response.HasErrors)
        {
            long? coins = response.CurrenciesAdded.GetNumber("_COINS");
            if (coins != null)
            {
                MSingleton<GameData>.Instance.AddCurrency("_COINS", (int)coins);
            }

            long? tokens = response.CurrenciesAdded.GetNumber("_TOKENS");
            if (tokens != null)
            {
                MSingleton<GameData>.Instance.AddCurrency("_TOKENS", (int)tokens);
            }

            callback(true, itemShortCode);
        }
        else
        {
            Debug.LogError("Purchase error: " + response.Errors.JSON);
            callback(false, itemShortCode);
        }
    }

    /// <summary>
    /// Consumes goods on the server only. No local inventory is changed here and no result is
    /// reported beyond a log line on error.
    /// </summary>
    public static void ConsumeVirtualGoods(string shortCode, int amount)
    {
        new ConsumeVirtualGoodRequest()
            .SetQuantity(amount)
            .SetShortCode(shortCode)
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log("Error Consuming Virtual Goods...");
                }
            });
    }

    /// <summary>
    /// Asks the server to remove the player. callback gets true exactly when the reply has no
    /// errors.
    /// </summary>
    public static void RemovePlayer(Action<bool> callback)
    {
        new LogEventRequest().SetEventKey("REMOVE_PLAYER").Send((response) =>
        {
            callback(!response.HasErrors);
        });
    }


    /// <summary>
    /// Adds currency on the server. Local totals are not touched until the reply arrives, and then
    /// they are replaced by the server's current totals, with 0 for any total that is missing. On
    /// error the local state is left as it was.
    /// </summary>
    public static void AddCurrency(int coinsToAdd, int tokensToAdd)
    {
        new LogEventRequest().SetEventKey("_ADD_CURRENCY")
       .SetEventAttribute("_COINS_TO_ADD", coinsToAdd)
        .SetEventAttribute("_TOKENS_TO_ADD", tokensToAdd)
        .Send((response) =>
        {
            if (!response.HasErrors)
            {
                int coins = 0;
                int tokens = 0;
                long? temp = response.ScriptData.GetNumber("CurrentCoins");

                if (temp != null)
                {
                    coins = (int)temp;
                }

                temp = response.ScriptData.GetNumber("CurrentTokens");
                if (temp != null)
                {
                    tokens = (int)temp;
                }

                MSingleton<GameData>.Instance.SetCurrencies(new Dictionary<string, int>() { { "_COINS", coins }, { "_TOKENS", tokens } });
            }
            else
            {
                Debug.LogError("ADD CURRENCY ERROR");
            }
        });
    }

    /// <summary>
    /// Mirror of AddCurrency for spending: the server subtracts the amounts and local totals are
    /// replaced by the totals it returns.
    /// </summary>
    public static void ConsumeCurrency(int coinsToConsume, int tokensToConsume)
    {
        new LogEventRequest().SetEventKey("_CONSUME_CURRENCY")
        .SetEventAttribute("_COINS_TO_CONSUME", coinsToConsume)
        .SetEventAttribute("_TOKENS_TO_CONSUME", tokensToConsume)
        .Send((response) =>
        {
            if (!response.HasErrors)
            {
                int coins = 0;
                int tokens = 0;
                long? temp = response.ScriptData.GetNumber("CurrentCoins");

                if (temp != null)
                {
                    coins = (int)temp;
                }

                temp = response.ScriptData.GetNumber("CurrentTokens");
                if (temp != null)
                {
                    tokens = (int)temp;
                }

                MSingleton<GameData>.Instance.SetCurrencies(new Dictionary<string, int>() { { "_COINS", coins }, { "_TOKENS", tokens } });
            }
            else
            {
                Debug.LogError("Consume currency error");
            }
        });
    }

    /// <summary>
    /// Reports the end of a run in two chained steps: the _GAME_OVER event, then, only if that
    /// succeeds, a SUBMIT_SCORE event. callback is called exactly once, after the second reply, or
    /// after the first one if that fails.
    /// </summary>
    public static void OnGameOverRequest(int coins, int tokens, int score, Action<OnGameOverResponse> callback)
    {
        new LogEventRequest().SetEventKey("_GAME_OVER")
        .SetEventAttribute("_COINS", coins)
        .SetEventAttribute("_TOKENS", tokens)
        .SetEventAttribute("_SCORE", score)
        .Send((response) =>
        {
            OnGameOverResponse result = new OnGameOverResponse();

            if (!response.HasErrors)
            {
                  new LogEventRequest().SetEventKey("SUBMIT_SCORE").SetEventAttribute("_SCORE", score).Send((scoreResponse) =>
                  {
                      if (!scoreResponse.HasErrors)
                      {
                          // The result is parsed from the _GAME_OVER reply's script data. The
                          // SUBMIT_SCORE reply only decides whether success is true.
                          result = JsonUtility.FromJson<OnGameOverResponse>(response.ScriptData.JSON);

                          result.success = true;
                          callback(result);
                      }
                      else
                      {
                          result.success = false;
                          callback(result);
                      }
                  });

                // The tournament score is sent as soon as _GAME_OVER succeeds, without waiting for
                // SUBMIT_SCORE or depending on its outcome.
                BackendTournamentApiCalls.SendTournamentScore(score);
            }
            else
            {
                result.success = false;
                callback(result);
            }
        });
    }

    /// <summary>
    /// Top 20 of the global "_BEST_PLAYERS" board, plus the player's own entry if the player ranks
    /// lower.
    /// </summary>
    public static void GetGlobalLeaderboardData(Action<GetLeaderBoardDataResponse> callback)
    {
        int globalLeaderboardItemCount = 20;
        string globalLeaderboard = "_BEST_PLAYERS";

        GetLeaderboardData(globalLeaderboard, globalLeaderboardItemCount, callback);
    }

    /// <summary>
    /// Same as the global board but for a named tournament, and it also appends the board's last
    /// entry.
    /// </summary>
    public static void GetTournamentLeaderboardData(string leaderBoardName, Action<GetLeaderBoardDataResponse> callback, int count = 20)
    {
        GetLeaderboardData(leaderBoardName, count, callback, true);
    }


    /// <summary>
    /// Builds a display list from an around-me request: one entry around the player, the first
    /// count entries and, optionally, the last entry. Consumers must handle null items, which mark
    /// a jump in ranks between the neighbouring entries.
    /// </summary>
    private static void GetLeaderboardData(string leaderBoardName, int count, Action<GetLeaderBoardDataResponse> callback, bool includeLastPlayer = false)
    {
        var request = new AroundMeLeaderboardRequest().SetLeaderboardShortCode(leaderBoardName).SetEntryCount(1).SetIncludeFirst(count);

        if (includeLastPlayer)
        {
            request.SetIncludeLast(1);
        }

        request.Send((topListResponse) =>
        {
            GetLeaderBoardDataResponse result = new GetLeaderBoardDataResponse();

            if (!topListResponse.HasErrors)
            {
                result.success = true;

                LeaderboardEntry userEntry = null;
                // The player's own entry is found by matching userId against GSid in the around-me
                // data. It stays null if there is no match.
                foreach (var item in topListResponse.Data)
                {
                    LeaderboardEntry leaderboardEntry = JsonUtility.FromJson<LeaderboardEntry>(item.JSONString);
                    if (leaderboardEntry.userId == MSingleton<GameData>.Instance.userProfileData.GSid)
                    {
                        userEntry = leaderboardEntry;
                        break;
                    }
                }

                foreach (var leaderboarEntry in topListResponse.First)
                {
                    LeaderboardEntry leaderboardEntry = JsonUtility.FromJson<LeaderboardEntry>(leaderboarEntry.JSONString);
                    result.leaderboard.Add(leaderboardEntry);
                }

                // The player is appended after a null gap only when they rank outside the top
                // list. For example, with count 20, rank 57 gives top 20, null, player, while rank
                // 15 adds nothing because the player is already listed.
                if (userEntry != null && userEntry.rank > count)
                {
                    result.leaderboard.Add(null);
                    result.leaderboard.Add(userEntry);
                }

                if (includeLastPlayer)
                {
                    LeaderboardEntry lastPlayerEntry = null;

                    if (topListResponse.Last != null && topListResponse.Last.FirstOrDefault() != null)
                    {
                        lastPlayerEntry = JsonUtility.FromJson<LeaderboardEntry>(topListResponse.Last.First().JSONString);
                    }

                    // The last entry is skipped when its rank equals the list's current final
                    // rank. A null gap goes before it only when ranks jump by more than one. For
                    // example, a current final rank of 57 followed by 58 appends directly, while
                    // 57 followed by 120 appends null and then the entry.
                    if (lastPlayerEntry != null && result.leaderboard.Count > 0 && result.leaderboard.Last().rank != lastPlayerEntry.rank)
                    {

                        if (result.leaderboard.Last().rank + 1 < lastPlayerEntry.rank)
                        {
                            result.leaderboard.Add(null);
                        }

                        result.leaderboard.Add(lastPlayerEntry);
                    }
                }

                callback(result);
            }
            else
            {
                result.success = false;
                callback(result);
            }
        });
    }

    /// <summary>
    /// Requests up to 100 "_BEST_PLAYERS" entries from the social leaderboard, using the friendIds
    /// list built here. Entries are parsed in server order, and callback is always called.
    /// </summary>
    public static void GetFriendLeaderboardData(Action<GetLeaderBoardDataResponse> callback)
    {
        List<string> friendsIds = new List<string>();

        new SocialLeaderboardDataRequest()
            .SetLeaderboardShortCode("_BEST_PLAYERS")
            .SetEntryCount(100)
            .SetFriendIds(friendsIds)
            .Send((response) =>
            {
                GetLeaderBoardDataResponse leaderBoardDataResponse = new GetLeaderBoardDataResponse();

                if (!response.HasErrors)
                {
                    leaderBoardDataResponse.success = true;

                    foreach (LeaderboardDataResponse._LeaderboardData leaderboarEntry in response.Data)
                    {
                        LeaderboardEntry leaderboardEntry = JsonUtility.FromJson<LeaderboardEntry>(leaderboarEntry.JSONString);
                        leaderBoardDataResponse.leaderboard.Add(leaderboardEntry);
                    }
                }
                else
                {
                    leaderBoardDataResponse.success = false;
                }

                callback(leaderBoardDataResponse);
            });
    }

    /// <summary>
    /// Pages through the player's messages using count and offset. Each raw message is parsed into
    /// a SocialMessage, and callback is optional.
    /// </summary>
    public static void GetMessageList(int count, int offset, Action<GetMessageListResponse> callback)
    {
        new ListMessageRequest()
        .SetEntryCount(count)
        .SetOffset(offset)
        .Send((response) =>
        {
            GetMessageListResponse result = new GetMessageListResponse();

            if (!response.HasErrors)
            {
                result.success = true;

                var rawList = response.BaseData.GetGSDataList("messageList");
                foreach (var rawMessage in rawList)
                {
                    SocialMessage socialMessage = JsonUtility.FromJson<SocialMessage>(rawMessage.JSON);
                    result.messages.Add(socialMessage);
                }
            }
            else
            {
                result.success = false;
            }

            if (callback != null)
            {
                callback(result);
            }
        });
    }

    /// <summary>
    /// Sends msg to a single friend. The reply is only logged, and only in debug builds.
    /// </summary>
    public static void SendHighScoreMessageToFriend(string playerId, string msg)
    {
        List<string> friendIds = new List<string>();
        friendIds.Add(playerId);

        new SendFriendMessageRequest()
        .SetFriendIds(friendIds)
        .SetMessage(msg)
        .Send((response) =>
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("SendFriendMessageRequest response: " + response.JSONString);
            }
        });
    }

    /// <summary>
    /// Dismisses the given messages. onDone runs only on success, so a failure leaves the caller
    /// without any notification.
    /// </summary>
    public static void RemoveMessages(List<string> messahesIDs, Action onDone = null)
    {
        new DismissMultipleMessagesRequest().SetMessageIds(messahesIDs).Send((response) =>
        {
            if (!response.HasErrors)
            {
                if (onDone != null)
                {
                    onDone();
                }
            }
        });
    }

    /// <summary>
    /// Asks the server to process a store purchase by item code. On success local coins and tokens
    /// are replaced by the returned totals. onDone is required and always receives storeItemID
    /// together with the success flag.
    /// </summary>
    public static void ProcessIapPurchase(string storeItemID, Action<bool, string> onDone)
    {
        new LogEventRequest().SetEventKey("_PROCESS_IAP").SetEventAttribute("ITEM_CODE", storeItemID).Send((response) =>
        {
            if (!response.HasErrors)
            {
                int coins = 0;
                int tokens = 0;

                long? temp = response.ScriptData.GetNumber("CurrentCoins");

                if (temp != null)
                {
                    coins = (int)temp;
                }

                temp = response.ScriptData.GetNumber("CurrentTokens");
                if (temp != null)
                {
                    tokens = (int)temp;
                }

                MSingleton<GameData>.Instance.SetCurrencies(new Dictionary<string, int>() { { "_COINS", coins }, { "_TOKENS", tokens } });
                onDone(true, storeItemID);
            }
            else
            {
                Debug.LogError("ProcessIapPurchase ERROR " + response.Errors.JSON);
                onDone(false, storeItemID);
            }
        });
    }

    /// <summary>
    /// Shows a waiting screen, then asks the server to check the daily bonus and claim it
    /// automatically. The DailyBonusCounter is refreshed from the remaining wait in milliseconds.
    /// </summary>
    public static void ClaimDailyBonus(Action<bool> callback)
    {
        // The waiting popup is destroyed on success and on error; an error counts as not claimed.
        var waitingPopup = MSingleton<PopupManager>.Instance.CreateWaitingScreen("Please wait...", false);

        new LogEventRequest()
            .SetEventKey("_CHECK_DAILY_BONUS")
            .SetEventAttribute("AUTO_CLAIM", 1)
            .Send((response) =>
        {
            if (!response.HasErrors)
            {
                long timeToGetNextBonus = response.ScriptData.GetNumber("timeToGetNextBonus").GetValueOrDefault(0);
                TimeSpan timeToGetNextBonusms = TimeSpan.FromMilliseconds(timeToGetNextBonus);
                MSingleton<DailyBonusCounter>.Instance.UpdateCounter(timeToGetNextBonusms);

                // The server signals a claim with claimed == 1. Any other value, or a missing one,
                // gives false, while the counter above is still updated, for example when the
                // bonus is not yet due.
                int claimed = response.ScriptData.GetInt("claimed").GetValueOrDefault(0);

                if (callback != null)
                {
                    callback(claimed == 1);
                }

                // The callback runs before the popup is removed, so it runs while the waiting
                // screen still exists.
                Destroy(waitingPopup);
            }
            else
            {
                Debug.LogError("Claim daily error " + response.Errors.JSON);
                Destroy(waitingPopup);
                if (callback != null)
                {
                    callback(false);
                }
            }
        });
    }

    /// <summary>
    /// Opens a mystery box on the server. isDoubled is sent as an int flag, 0 by default. On
    /// success it updates currencies and shields, calls callback, then shows a localized reward
    /// popup. On error only callback(false) runs and the error is logged.
    /// </summary>
    public static void ConsumeMagicBox(string magicBoxID, int isDoubled = 0, Action<bool> callback = null)
    {
        new LogEventRequest()
            .SetEventKey("_CONSUME_MYSTERYBOX")
            .SetEventAttribute("_ID", magicBoxID)
            .SetEventAttribute("_DOUBLED", isDoubled)
            .Send((response) =>
        {
            if (!response.HasErrors)
            {
                Dictionary<string, int> currencies = new Dictionary<string, int>();

                foreach (var currecny in ConstData.CURRENCIES)
                {
                    long value = response.ScriptData.GetNumber(currecny).GetValueOrDefault(0);

                    // Only currencies with a positive value in the reply are kept. Zero or missing
                    // values are left out, so a reply with just _COINS 300 yields {_COINS: 300}.
                    if (value > 0)
                    {
                        currencies.Add(currecny, (int)value);
                    }
                }

                Debug.Log("remove after snapShoot publishing!");
                // When the reply has no per-currency values, the fallback uses the CurrentCoins
                // and CurrentTokens totals instead, with 0 for a missing total.
                if (currencies.Count > 0)
                { 
                    MSingleton<GameData>.Instance.SetCurrencies(currencies);
                }
                else
                {
                    int coins = 0;
                    int tokens = 0;
                    long? temp = response.ScriptData.GetNumber("CurrentCoins");

                    if (temp != null)
                    {
                        coins = (int)temp;
                    }

                    temp = response.ScriptData.GetNumber("CurrentTokens");
                    if (temp != null)
                    {
                        tokens = (int)temp;
                    }

                    currencies.Add("_COINS", coins);
                    currencies.Add("_TOKENS", tokens);
                    MSingleton<GameData>.Instance.SetCurrencies(currencies);
                }

                // Shields granted by the box are added to the inventory as the "_SHIELD" item, but
                // only when the count is positive.
                int addedShields = (int)response.ScriptData.GetNumber("AddedShields").GetValueOrDefault(0);

                if (addedShields > 0)
                {
                    List<PlayerInventory.PlayerInventoryItem> freeShield = new List<PlayerInventory.PlayerInventoryItem>();
                    freeShield.Add(new PlayerInventory.PlayerInventoryItem("_SHIELD", addedShields));
                    MSingleton<GameData>.Instance.playerInventory.AddItemsToInventory(freeShield);
                }

                if (callback != null)
                {
                    callback(true);
                }

                // The reward popup is shown only on success, after the callback has run.
                MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_REWARD_ADDED"));
            }
            else
            {
                if (callback != null)
                {
                    callback(false);
                }
                Debug.LogError("Mystery Box ERROR " + response.Errors.JSON);
            }
        });
    }

    /// <summary>
    /// Ends the GameSparks session. The reply is ignored, and no local state is cleared here.
    /// </summary>
    public static void LogOut()
    {
        new EndSessionRequest().Send((response) =>
        {
        });
    }
}
