/*
 * Shows one achievement row built from an AchievementEntryData and lets the player claim its
 * reward. The owning AchievementsPopup creates the row and calls Init. A claim is then sent back
 * to that popup, which answers through ClaimCallback.
 */
using UnityEngine;
using UnityEngine.UI;


public class AchievementEntry : MonoBehaviour
{
    private AchievementEntryData _achievementData;
    private AchievementsPopup _achievementsPopup;

    public Text taskLabel;
    public Text rewardLabel;
    public Text completeLabel;
    public Text doneLabel;
    public GameObject claimButton;

    /// <summary>
    /// Must run before the claim button can be pressed, because OnButtonClaim uses both stored
    /// references. Exactly one of completeLabel, doneLabel or claimButton ends up active. canClaim
    /// is checked first, so a row with both canClaim and isClaimed set shows the button.
    /// </summary>
    public void Init(AchievementEntryData achievementData, AchievementsPopup achievementsPopup)
    {
        _achievementData = achievementData;
        _achievementsPopup = achievementsPopup;

        taskLabel.text = Language.Get(_achievementData.id);
        rewardLabel.text = _achievementData.reward;
        completeLabel.text = _achievementData.progression;

        if (_achievementData.canClaim)
        {
            completeLabel.gameObject.SetActive(false);
            doneLabel.gameObject.SetActive(false);
            claimButton.SetActive(true);
            return;
        }

        if (_achievementData.isClaimed)
        {
            completeLabel.gameObject.SetActive(false);
            doneLabel.gameObject.SetActive(true);
            claimButton.SetActive(false);
        }
        else
        {
            completeLabel.gameObject.SetActive(true);
            doneLabel.gameObject.SetActive(false);
            claimButton.SetActive(false);
        }
    }

    public void OnButtonClaim()
    {
        _achievementsPopup.ClaimReward(_achievementData.id, ClaimCallback);
    }

    private void ClaimCallback(bool succes)
    {
        if (succes)
        {
            completeLabel.gameObject.SetActive(false);
            doneLabel.gameObject.SetActive(true);
            claimButton.SetActive(false);
        }
    }

}
