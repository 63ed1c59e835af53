/*
 * Plain values that one achievement row shows and uses to pick its state.
 */
using UnityEngine;
public class AchievementEntryData
{
    public string id;
    public string reward;
    public Sprite rewardIcon;

    public bool canClaim;
    public bool isClaimed;
    public string progression;
}
