/*
 * Keeps a player's item counts as a list of short-code and quantity pairs, merging added stacks by
 * short code and lowering counts on local consumption. Adding and consuming broadcast an
 * OnPlayerInventoryChangedMessage through QuickCall unless they return early. The upgrade level is
 * derived from which shop items of a tag the player holds.
 */
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using UnityEngine;

[System.Serializable]
public class PlayerInventory
{
    [System.Serializable]
    public class PlayerInventoryItem
    {
        public string shortCode;
        public int quantity;

        public PlayerInventoryItem(string shortCode, int quantity)
        {
            this.shortCode = shortCode;
            this.quantity = quantity;
        }
    }

    public List<PlayerInventoryItem> items = new List<PlayerInventoryItem>();

    public PlayerInventory()
    { }

    public int GetItemQuantity(string shortCode)
    {
        // SingleOrDefault throws if two entries share a short code, so the list must hold at most
        // one entry per code. AddItemsToInventory keeps this by merging into an existing entry.
        var item = items.SingleOrDefault(o => o.shortCode == shortCode);
        if (item == null)
            return 0;

        return item.quantity;
    }

    public void AddItemsToInventory(List<PlayerInventoryItem> newItems)
    {
        if (newItems == null)
            return;

        foreach (var newItem in newItems)
        {
            // Duplicates within newItems also merge. For example, adding ("gem",2) and then
            // ("gem",3) to an empty inventory gives one entry with 5.
            var item = items.SingleOrDefault(o => o.shortCode == newItem.shortCode);
            if (item != null)
                item.quantity += newItem.quantity;
            else
                items.Add(newItem);
        }
        QuickCall<OnPlayerInventoryChangedMessage>.Invoke(new OnPlayerInventoryChangedMessage());
    }

    public int ConsumeItemInInventoryLocally(string shortCode, int amountToDeduct)
    {
        var item = items.SingleOrDefault(o => o.shortCode == shortCode);
        if (item == null)
        {
            Debug.LogError("Cant't find item to consume");
            return 0;
        }

        // When the stock is short, nothing is deducted, but the message is still sent and the
        // unchanged count is returned. For example, with 2 held and 5 requested, the method
        // returns 2.
        if (item.quantity >= amountToDeduct)
        {
            item.quantity -= amountToDeduct;
        }
        else
        {
            Debug.LogError("Cant deduct - you dont have enough items to consume");
        }

        QuickCall<OnPlayerInventoryChangedMessage>.Invoke(new OnPlayerInventoryChangedMessage());
        return item.quantity;
    }

    public int GetItemUpgadeLevel(string upgradeItemTag)
    {
        //Find all available item levels(sorty by price, from lowest to higher)
        var upgrades = MSingleton<GameData>.Instance.shopInventory.availableItems.Where(o => o.tag == upgradeItemTag).OrderBy(o => o.currencyPrice).ToList();
        int ItemLevel = 0;

        //check each item level, till find the highest available level
        for (int i = 0; i < upgrades.Count; i++)
        {
            // Every owned level adds one, not just consecutive ones. If the player owns the
            // cheapest and the dearest of three tagged items, the result is 2.
            if (GetItemQuantity(upgrades[i].shortCode) != 0)
                ItemLevel++;
        }
        return ItemLevel;
    }
}
