/*
 * Popup whose close button hides it and whose connect button opens the leaderboard through
 * SocialManager before hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class SbpLoginBonusPopup : BasePopup
{
    public void OnBtnClose()
    {
        Hide();
    }
    
    public void OnButtonConnect()
    {
        MSingleton<SocialManager>.Instance.ShowLeaderboard();
        Hide();
    }
}

public class SbpLoginBonusPopupData
{
    
}
