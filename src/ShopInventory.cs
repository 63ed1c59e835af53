/*
 * Holds the shop's purchasable items as received and answers two lookups on them: upgrade items
 * tagged for a power-up type, ordered by price, and whether a short code is on sale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
[Serializable]
public class ShopInventory
{
    [Serializable]
    public class ShopItem
    {
        public string shortCode;
        public string name;
        public string currencyCode = string.Empty;
        public string tag;
        public int currencyPrice;
        public long? maxQuantity;
    }

    public List<ShopItem> availableItems =new List<ShopItem>();

    public ShopInventory(List<ShopItem> availableItems)
    {
        this.availableItems = availableItems;
    }

    public List<ShopItem> GetUpgradeItemsForPowerp(InventoryItem itemType)
    {
        // Prices 300, 100, 200 come back as 100, 200, 300.
        var items = availableItems.Where(o => o.tag == ConstData.ITEM_CODES[itemType])
            .OrderBy(o => o.currencyPrice)
            .ToList();
        return items;
    }
    public bool HasItem(string shortCode)
    {
        // SingleOrDefault throws if two items share a short code.
        return availableItems.SingleOrDefault(o => o.shortCode == shortCode) != null;
    }
}
