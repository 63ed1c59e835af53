/*
 * Serializable purchase result: a success flag, the items bought, and the currency spent.
 */
using System.Collections.Generic;

[System.Serializable]
public class PruchaseItemResponse
{
    public bool succes;
    public List<PlayerInventory.PlayerInventoryItem> boughtItems = new List<PlayerInventory.PlayerInventoryItem>();
    public int currencyConsumed;
    public string currencyShortCode;
}
