/*
 * Account data read at login. backedVersion defaults to -1, and the collections start empty rather
 * than null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GetAccountDetailsResponse
{
    public bool success;
    public string errorId;
    public string userName;
    public int currentTopScore;
    public int backedVersion = -1;
    public Dictionary<string, int> currencies = new Dictionary<string, int>();
    public List<PlayerInventory.PlayerInventoryItem> items = new List<PlayerInventory.PlayerInventoryItem>();
}
