/*
 * Fills one leaderboard row with rank, name and score, marks the local player's row and requests a
 * profile picture that arrives through a callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLeaderboardEntry : MonoBehaviour
{
    public Text indexLabel;
    public Text playerName;
    public Text scoreLabel;
    public RawImage profilePicture;
    public Image crownIcon;
    public Sprite[] crownSprites;
    public GameObject meIndicator;

    public void Init(LeaderboardEntry entry)
    {
        // Ranks 1 to 3 get a crown from crownSprites[rank - 1], so rank 2 uses index 1; ranks are
        // expected to start at 1 and the array to hold at least three sprites.
        if (entry.rank < 4)
        {
            this.crownIcon.enabled = true;
            this.crownIcon.sprite = this.crownSprites[entry.rank - 1];
        }
        if (entry.userId == MSingleton<GameData>.Instance.userProfileData.GSid)
            meIndicator.SetActive(true);

        indexLabel.text = entry.rank.ToString();
        playerName.text = entry.userName;
        scoreLabel.text = entry._SCORE.ToString();

        MSingleton<GameData>.Instance.pictureData.GetProfilePicture(entry.externalIds != null ? entry.externalIds.FB : null, ApplyUsetProfilePicture);
    }
    public void ApplyUsetProfilePicture(string uID, Texture2D picture)
    {
        // The Unity null check skips the assignment if the image was destroyed before the picture
        // arrived.
        if (profilePicture)
            profilePicture.texture = picture;
    }
}
