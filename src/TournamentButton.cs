/*
 * Shows a tournament leader's Facebook picture. Leaders without an FB id are ignored, and
 * requestedWinnerID lets SetUserImage drop pictures that arrive for an earlier leader.
 */
using GameSparks.Api;
using UnityEngine;
using UnityEngine.UI;

public class TournamentButton : MonoBehaviour
{
    
    public RawImage userImage;
    private string requestedWinnerID;
    public void SetLeader(LeaderboardEntry leader)
    {
        if (leader == null || leader.externalIds == null || string.IsNullOrEmpty(leader.externalIds.FB))
        {        
            return;
        }

        requestedWinnerID = leader.externalIds.FB;
        MSingleton<FacebookHelper>.Instance.GetUserProfilePicture(requestedWinnerID, SetUserImage);
    }

    public void SetUserImage(string userID, Texture2D image)
    {
        if (requestedWinnerID.Equals(userID))
        {
            userImage.texture = image;
        }
        
    }
}
