/*
 * Holds the player's session state in one instance that persists across scenes: currencies keyed
 * by short code, top score, inventories, shop stock, skin handling, the mystery-box reward pool
 * and Facebook bonus progress. Backend account data arrives through SetAccountDetails, which
 * overwrites currencies, top score and owned items and then prunes the reward pool, so the pool
 * must already be set by then. Each currency or top-score setter broadcasts a QuickCall message so
 * listeners can refresh. ResetCurrentData clears the player-specific parts, while
 * inspector-assigned assets such as icons and balance settings stay.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GameData : MSingleton<GameData>
{
    public Sprite defaultShopIcon;
    public ProfilePictureData pictureData;
    public GameBalanceScriptable currentBalance;
    public UserProfileData userProfileData;
    public ShopInventory shopInventory;
    public PlayerInventory playerInventory;
    public SkinManagement skinManagement;
    public List<ItemIcon> icons = new List<ItemIcon>();
    public List<MessageTemplate> availableMessageTemplates = new List<MessageTemplate>();
    public int TopScore { get; private set; }
    public int numberOfPlayedGamesInSesion = 0;
    public List<MysteryBoxReward> availableBoxRewards = new List<MysteryBoxReward>();
    public LeaderboardEntry lastTournamentWinner;
    public List<GameBalanceScriptable> availableBalabceSettings = new List<GameBalanceScriptable>();
    public int userAge;
    private Dictionary<string, int> currencies = new Dictionary<string, int>();

    public FacebookBonuses facebookBonuses = new FacebookBonuses();
    public static bool IS_CONNECTED_TO_FACBOOK = false;
    public override void Awake()
    {
        currencies = new Dictionary<string, int>();
        TopScore = 0;
        base.Awake();
        // The parent object is kept across scene loads, so this component must sit under a parent
        // transform, or this line throws.
        DontDestroyOnLoad(transform.parent.gameObject);
    }


    public void RefreshMysteryBoxRewards()
    {
        Debug.Log("RefreshMysteryBoxRewards!");
        // Removes from the pool every reward whose type matches an egg skin the player already
        // owns, so owned egg skins no longer come out of a box. The removal lasts until
        // SetMysteryBoxRewards supplies a new list.
        foreach (var eggSkin in ConstData.EGG_SKINS)
        {
            if (playerInventory.GetItemQuantity(eggSkin.Key)>=1)
            {
                availableBoxRewards.RemoveAll(x => x.ITEM_TYPE == eggSkin.Value);
            }
        }
        
    }
    public void SetMysteryBoxRewards( List<MysteryBoxReward> rewards)
    {
        // Clear empties the old list object before the field is pointed at the caller's list. Any
        // other holder of the old list sees it empty, and later pruning edits the caller's list
        // itself.
        availableBoxRewards.Clear();
        availableBoxRewards = rewards;
    }
    public MysteryBoxReward GetRandomMysteryBoxReward()
    {
        // Chances are stacked percentages. With S = 60 and M = 30, r from 0 to 59 picks category
        // 0, 60 to 89 picks category 1, and 90 to 99 picks category 2. The integer Random.Range
        // excludes its upper bound, so r lies in 0..99.
        int r = UnityEngine.Random.Range(0,100);

        List<MysteryBoxReward> allPossibilities = new List<MysteryBoxReward>();
        if (r<currentBalance.mysteryBoxRewardChance_S)
        {
            allPossibilities = availableBoxRewards.Where(o => o.CATEGORY_ID == 0).ToList();
        }else if (r < currentBalance.mysteryBoxRewardChance_M+ currentBalance.mysteryBoxRewardChance_S)
        {
            allPossibilities = availableBoxRewards.Where(o => o.CATEGORY_ID == 1).ToList();
        }
        else
        {
            allPossibilities = availableBoxRewards.Where(o => o.CATEGORY_ID == 2).ToList();
        }


        // When the chosen category has nothing left, for instance after owned skins were pruned,
        // the reward is drawn from the whole pool instead.
        if (allPossibilities == null || allPossibilities.Count==0)
        {
            Debug.LogError("cant find the item !");
            return availableBoxRewards[UnityEngine.Random.Range(0, availableBoxRewards.Count)];
        }
        else
        {
            return allPossibilities[UnityEngine.Random.Range(0, allPossibilities.Count)];
        }
    }
    public void SetShopInventory(List<ShopInventory.ShopItem> shopItems)
    {
        shopInventory = new ShopInventory(shopItems);
    }
    public void SetAccountDetails(GetAccountDetailsResponse data)
    {
        SetCurrencies(data.currencies);
        SetTopScore(data.currentTopScore);
        playerInventory.items = data.items;
        RefreshMysteryBoxRewards();
    }
    public void SetCurrencies(Dictionary<string,int> currencyData)
    {
        // Merges rather than replaces: codes absent from currencyData keep their old amounts, and
        // one change message goes out after all entries.
        foreach (var currency in currencyData)
        {
            if (currencies.ContainsKey(currency.Key))
            {
                currencies[currency.Key] = currency.Value;
            }
            else
            {
                currencies.Add(currency.Key, currency.Value);
            }
        }
        QuickCall<OnPlayerCurrencyChangedMessage>.Invoke(new OnPlayerCurrencyChangedMessage());
    }
    public void SetCurrency(string shortCode, int amount)
    {
        if (currencies.ContainsKey(shortCode))
        {
            currencies[shortCode] = amount;
        }
        else
        {
            currencies.Add(shortCode, amount);
        }
        QuickCall<OnPlayerCurrencyChangedMessage>.Invoke(new OnPlayerCurrencyChangedMessage());
    }
    public int GetCurrency(string  shortCode)
    {
        return currencies.ContainsKey(shortCode) ? currencies[shortCode] : 0;
    }
    public void AddCurrency(string shortCode, int amountToAdd)
    {

        // An unknown code starts at amountToAdd, and a negative amount is stored as given.
        if (currencies.ContainsKey(shortCode))
        {
            currencies[shortCode] += amountToAdd;
        }
        else
        {
            currencies.Add(shortCode, amountToAdd);
        }
        QuickCall<OnPlayerCurrencyChangedMessage>.Invoke(new OnPlayerCurrencyChangedMessage());
    }
    public void ConsumeCurrenciesLocally(string shortCode,int amountToConsume)
    {
        if (currencies.ContainsKey(shortCode))
        {
            var currency = currencies[shortCode];
            // Clamp keeps the result between zero and the current amount. With 50 held, consuming
            // 80 stores 0, and consuming -10 gives 60, which is clamped back to 50. An unknown
            // code stays absent, yet the change message is still sent.
            currencies[shortCode] = Mathf.Clamp(currency - amountToConsume, 0, currency);
        }
        QuickCall<OnPlayerCurrencyChangedMessage>.Invoke(new OnPlayerCurrencyChangedMessage());
    }
    public void SetTopScore(int score)
    {
        TopScore = score;
        QuickCall<OnTopScoreChangedMessage>.Invoke(new OnTopScoreChangedMessage());
    }
    public Sprite GetIcon(string itemShortCode)
    {
        // SingleOrDefault throws if two icons share a short code.
        var icon = icons.SingleOrDefault(o => o.shortCode == itemShortCode);
        if (icon == null)
        {
            return defaultShopIcon;
        }
        return icon.sprite;
    }
    public void ResetCurrentData()
    {
        // The profile, inventory and currency objects are replaced, so references taken earlier
        // still point at the old data. TopScore is zeroed without an OnTopScoreChangedMessage, and
        // the like and login bonus flags are kept.
        IS_CONNECTED_TO_FACBOOK = false;
        userProfileData = new UserProfileData();
        playerInventory = new PlayerInventory();
        currencies = new Dictionary<string, int>();
        TopScore = 0;
        numberOfPlayedGamesInSesion = 0;
        facebookBonuses.friends.Clear();
    }

    public int Coins
    {
        get { return GetCurrency(ConstData.COIN_SHORT_CODE); }
    }

    public int Shields
    {
        get { return playerInventory.GetItemQuantity(ConstData.ITEM_CODES[InventoryItem.Shield]); }
    }

    /// <summary>
    /// Takes the coins locally when the player has enough of them.
    /// </summary>
    public bool SpendCoins(int amount)
    {
        if (Coins < amount)
            return false;

        ConsumeCurrenciesLocally(ConstData.COIN_SHORT_CODE, amount);
        return true;
    }

    public void AddShield()
    {
        playerInventory.AddItemsToInventory(new List<PlayerInventory.PlayerInventoryItem> { new PlayerInventory.PlayerInventoryItem(ConstData.ITEM_CODES[InventoryItem.Shield], 1) });
    }

    public void ResetAllLocalData()
    {
        // DeleteAll also erases the saved skin choice and any other stored preferences.
        PlayerPrefs.DeleteAll();
        ResetCurrentData();
    }

    public bool IsTournamentWinner()
    {
        // lastTournamentWinner must be assigned before this is called.
        return lastTournamentWinner.userId == userProfileData.GSid;
    }

    [ContextMenu("PrintFbFriendsBonuses")]
    public void PrintFbFriendsBonuses()
    {
        Debug.Log(JsonUtility.ToJson(facebookBonuses));
    }
    [ContextMenu("ClaimFirstBonus")]
    public void ClaimFirstBonus()
    {
        // Inspector debug action: claims the first friend bonus without checking CanBeClaimed and
        // ignores the result.
        facebookBonuses.friends[0].Claim((a) => { });
    }

    [System.Serializable]
    public class FacebookBonuses
    {
        public List<Friends> friends = new List<Friends>();
        public bool likeClaimed;
        public bool loginClaimed;

        [System.Serializable]
        public class Friends
        {
            public bool isClaimed;
            public FacebookFriendsBonusInfo info;
            public string id;

            public Friends(FacebookFriendsBonusInfo bonusInfo)
            {
                info = bonusInfo;
                id = bonusInfo.bonusID;
            }
            public bool CanBeClaimed
            {
                get
                {
                    // Example: with 12 counted friends, a bonus that requires 10 can be claimed,
                    // but one that requires 15 cannot.
                    if (isClaimed) return false;
                    if (!FacebookHelper.IsLoginedIn()) return false;
                    if (FacebookHelper.Instance.friendsAmount < info.friendsRequired) return false;
                    return true;
                }
            }
            public void Claim(Action<bool> callback)
            {
                // isClaimed is set only after the backend reports success, so a failed claim can
                // be tried again.
                BackendController.Instance.ClaimSingleUseBonus(id, (isSuccess) => 
                {
                    if (isSuccess)
                    {
                        isClaimed = true;
                    }
                    callback(isSuccess);
                });
            }

        }
    }
    [System.Serializable]
    public class FacebookFriendsBonusInfo
    {
        public string bonusID;
        public string name;
        public int friendsRequired;
        public int _TOKENS;
        public int _COINS;
    }
}
