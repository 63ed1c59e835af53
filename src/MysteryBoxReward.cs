/// <summary>
/// Serializable description of one mystery box reward item and amount.
/// </summary>
[System.Serializable]
public class MysteryBoxReward
{
    public string _id;
    public int CATEGORY_ID;
    public string ITEM_TYPE;
    public int AMOUNT;
}
