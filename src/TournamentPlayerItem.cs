/*
 * Fills one tournament leaderboard row: it sets the given background colour, shows rank, name and
 * score, tints the name for the local player, and requests a profile picture that arrives through
 * a callback. A null entry gives an empty row with its labels and picture frame hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentPlayerItem : MonoBehaviour
{
    [SerializeField] private Color meColor;
    public Text indexLabel;
    public Text playerName;
    public Text scoreLabel;
    public RawImage profilePicture;
    [SerializeField] private Image gap;

    public void Init(LeaderboardEntry entry, Color backgroundColor)
    {
        GetComponent<Image>().color = backgroundColor;

        if (entry == null)
        {
            indexLabel.gameObject.SetActive(false);
            playerName.gameObject.SetActive(false);
            scoreLabel.gameObject.SetActive(false);
            profilePicture.transform.parent.gameObject.SetActive(false);
            return;
        }

        // The gap object is hidden only for real entries, so empty rows keep it.
        gap.gameObject.SetActive(false);
        if (entry.userId == MSingleton<GameData>.Instance.userProfileData.GSid)
            playerName.color = meColor;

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
        {
            profilePicture.texture = picture;
        }
    }
}
