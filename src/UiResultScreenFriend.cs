/*
 * Builds one friend row on the game-over screen: it requests the friend's avatar by Facebook id,
 * shows the friend's score, and decides whether the send-message button appears.
 */
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public class UiResultScreenFriend : MonoBehaviour
{
    public RawImage avatar;
    public Text scoreLabel;

    public GameObject sendMessageBtn;

    private LeaderboardEntry _user;
    private int _localPlayerTopScore;

    public void Init(LeaderboardEntry data, int playerTopScore)
    {
        _localPlayerTopScore = playerTopScore;
        _user = data;
        GameData.Instance.pictureData.GetProfilePicture(_user.externalIds.FB, GetUserPictureCallback);

        scoreLabel.text = data._SCORE.ToString();

        // The button shows only when this session's score is the stored top score, the row is not
        // the local player, and the session score beats the friend's. Example: 900 against a
        // friend's 700 shows it.
        if (_localPlayerTopScore == GameData.Instance.TopScore && data.externalIds.FB != GameData.Instance.userProfileData.fbID)
            sendMessageBtn.SetActive(_localPlayerTopScore > _user._SCORE);
        else
            sendMessageBtn.SetActive(false);
    }

    private void GetUserPictureCallback(string fbID, Texture2D picture)
    {
        avatar.texture = picture;
    }

    public void OnBtnSendMessage()
    {
        PopupManager.Instance.CreatePopup(PopupType.SendMessage,
            new SendMessagePopupData(_user, _localPlayerTopScore.ToString(), OnSendMessagePopupClosed));
    }

    private void OnSendMessagePopupClosed(bool wasMsgSent)
    {
        // The button stays visible if the popup closed without sending, so the player can try
        // again.
        sendMessageBtn.SetActive(!wasMsgSent);
    }
}
