/// <summary>
/// Store inventory result; login hands its items to GameData.
/// </summary>
[System.Serializable]
public class GetListOfVirtualGoodsResponse
{
    public bool success;
    public System.Collections.Generic.List<ShopInventory.ShopItem> inventoryItems;
}
