/*
 * Tracks which skins the player owns, which can be bought, and which one is selected.
 * RegenerateSkinInventory rebuilds both id lists from skinData, the player inventory, the shop
 * stock and the tournament result, then reapplies the choice saved in PlayerPrefs through
 * SelectSkin. PurchaseSkin allows one purchase at a time by holding its callback until
 * OnSkinPurchased answers. GameData's inventories and tournament winner must be loaded before a
 * rebuild.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SkinManagement
{
    public List<Skin> skinData = new List<Skin>();
    public List<string> ownedSkinIds = new List<string>();
    public List<string> availableForPurchaseIds = new List<string>();
    public string currentSkinID;

    /// <summary>
    /// Non-null while a purchase is pending; each path that answers it sets it back to null.
    /// </summary>
    private Action<bool> _currentPurchaseTransaction;

    public bool HasOwn(string skinID)
    {
        return ownedSkinIds.Contains(skinID);
    }
    public bool IsAvailableForPurchase(string skinID)
    {
        return availableForPurchaseIds.Contains(skinID);
    }
    /// <summary>
    /// An unowned id falls back to the default skin. With no default skin, the method returns and
    /// currentSkinID and the saved choice stay as they were. The change message and the server's
    /// copy follow only when the id actually changes, but the choice is saved every time.
    /// </summary>
    public void SelectSkin(string skinID)
    {
        string prevSkineID = currentSkinID;
        if (ownedSkinIds.Contains(skinID))
        {
            currentSkinID = skinID;
        }
        else
        {
            Debug.Log("Choosen skin doesn't exists - selecting default one");
            var skin = GetDefaultSkin();
            if (skin == null)
            {
                Debug.LogError("Default skin doesn't exists!");
                return;
            }
            currentSkinID = skin.ShortCodeString;
        }
        if (prevSkineID != currentSkinID)
        {
            QuickCall<OnSkinChanged>.Invoke(new OnSkinChanged());
            BackendController.SaveSelectedSkin(currentSkinID, null);
        }
        PlayerPrefs.SetString("Skin", currentSkinID);
    }

    public void RegenerateSkinInventory()
    {
        // Clearing first drops skins that have left the inventory or the shop. The default skin,
        // when it exists, is added first as owned.
        ownedSkinIds.Clear();
        availableForPurchaseIds.Clear();
        //Add default
        var defSkin = GetDefaultSkin();
        if (defSkin == null)
        {
            Debug.LogError("Default skin doesn't exists!");
        }
        else
        {
            ownedSkinIds.Add(defSkin.ShortCodeString);
        }

        foreach (var skin in skinData)
        {
            // Skins of other types are never listed here; the default and the winner skin are
            // added separately.
            if (skin.type != SkinType.VirtualGoods)
                continue;
            if (GameData.Instance.playerInventory.GetItemQuantity(skin.ShortCodeString) > 0)
            {
                ownedSkinIds.Add(skin.ShortCodeString);
            }
            else
            {
                if (GameData.Instance.shopInventory.HasItem(skin.ShortCodeString))
                {
                    availableForPurchaseIds.Add(skin.ShortCodeString);
                }
            }
        }
        if (GameData.Instance.IsTournamentWinner())
        {
            ownedSkinIds.Add(SkinCode._SKIN_WINNER.ToString());
        }

        // An empty or no-longer-owned saved id falls back to the default skin.
        SelectSkin(PlayerPrefs.GetString("Skin", string.Empty));
       
    }
    public void PurchaseSkin(string skinId, Action<bool> callback)
    {
        // A second call while one is pending answers false at once and leaves the pending callback
        // in place.
        if (_currentPurchaseTransaction != null)
        {
            callback(false);
            return;
        }

        _currentPurchaseTransaction = callback;

        if (IsAvailableForPurchase(skinId))
        {
            var skinShopData = GameData.Instance.shopInventory.availableItems.SingleOrDefault(o => o.shortCode == skinId);
            BackendController.Instance.PurchaseVirtualItem(skinShopData, 1, OnSkinPurchased);
        }
        else
        {
            Debug.LogError("Skin isn't available for purchase!");
            _currentPurchaseTransaction(false);
            _currentPurchaseTransaction = null;
        }
    }

    private void OnSkinPurchased(PruchaseItemResponse response)
    {
        // The lists are rebuilt before selecting, because SelectSkin accepts only ids already in
        // ownedSkinIds; selecting first would fall back to the default skin. Only the first bought
        // item is reported to analytics and selected.
        if (response.succes)
        {
            if (response.boughtItems != null && response.boughtItems.Count > 0)
            {
                AnalyticsManager.UnlockSkin(response.boughtItems[0].shortCode);
            }
            RegenerateSkinInventory();
            if (response.boughtItems != null && response.boughtItems.Count > 0)
                SelectSkin(response.boughtItems[0].shortCode);
            if (_currentPurchaseTransaction != null)
            {
                _currentPurchaseTransaction(true);
                _currentPurchaseTransaction = null;
            }
        }
        else
        {
            if (_currentPurchaseTransaction != null)
            {
                _currentPurchaseTransaction(false);
                _currentPurchaseTransaction = null;
            }
            Debug.LogError("Skin purchase failed!");
        }
    }
    public Skin GetSkin(string shortCode)
    {
        // Returns null for an unknown code and throws if skinData lists a code twice.
        var skin = skinData.SingleOrDefault(o => o.ShortCodeString == shortCode);
        return skin;
    }
    private Skin GetDefaultSkin()
    {
        var skin = skinData.SingleOrDefault(o => o.type == SkinType.Default);
        return skin;
    }

    public Skin GetCurrentSkin()
    {
        var skin = skinData.SingleOrDefault(o => o.ShortCodeString == currentSkinID);
        return skin;
    }
}

[Serializable]
public class Skin
{
    public SkinCode shortCode;
    public SkinType type;
    public ActiveAbilityType abilityType;
    public GameObject prefab;
    /// <summary>
    /// The enum name serves as the string id used by the inventories, the shop and PlayerPrefs.
    /// </summary>
    public string ShortCodeString { get { return shortCode.ToString(); } }
}
