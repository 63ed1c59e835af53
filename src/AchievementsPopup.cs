/*
 * Popup that builds one AchievementEntry for each friend bonus in GameData. It routes each row's
 * claim back to the matching bonus by id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Linq;

public class AchievementsPopup : BasePopup
{  
    public GameObject entryPrefab;

    public Transform container;
  

    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show(data, popupManager);

        // Rows are created in ascending order of token reward. The progression text pairs the
        // player's current friend count with the bonus's required count, for example 3/5.
        foreach (GameData.FacebookBonuses.Friends item in GameData.Instance.facebookBonuses.friends.OrderBy(o => o.info._TOKENS))
        {
            AchievementEntryData entryData = new AchievementEntryData();
            entryData.canClaim = item.CanBeClaimed;
            entryData.id = item.id;
            entryData.isClaimed = item.isClaimed;
            entryData.rewardIcon = GameData.Instance.GetIcon("_CURRENCY_TOKENS");
            entryData.reward = item.info._TOKENS.ToString();
            entryData.progression = string.Format("{0}/{1}", FacebookHelper.Instance.friendsAmount, item.info.friendsRequired);

            AchievementEntry entry = Instantiate(entryPrefab, container).GetComponent<AchievementEntry>();
            entry.Init(entryData,this);
        }      
    }

    public void OnButtonClose()
    {
        Hide();
    }

    /// <summary>
    /// Finds the single bonus with this id and has it claim, passing the row's callback through
    /// unchanged.
    /// </summary>
    public void ClaimReward(string id, Action<bool> callback)
    {
        GameData.FacebookBonuses.Friends item = GameData.Instance.facebookBonuses.friends.SingleOrDefault(o => o.id == id);


        item.Claim(callback);
    }
}
