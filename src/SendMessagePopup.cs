/*
 * Composes a message to a leaderboard friend by letting the player page through GameData's message
 * templates. Each page change destroys the old preview, instantiates the chosen template with the
 * message text and records its type. Sending wraps that type and text in SocialMessageData for the
 * backend and reports true to the caller's callback, while closing reports false.
 */
using System;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;

public class SendMessagePopup : BasePopup
{
    public LeaderboardEntry reciever;
    public string messageText;
    /// <summary>
    /// Called when curren tpopup is hided.
    /// Param:true if given sended message, params false if message was not sended 
    /// </summary>
    Action<bool> _onPopupColsed;

    /// <summary>
    /// Not reset in Show, so a reused popup starts on the last template viewed.
    /// </summary>
    public int currentTemplateID;
    public Transform previewContainer;
    private GameObject _currentPreview;

    private SocialMessageTemplateType _selectedType;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        var sendMessageData = data as SendMessagePopupData;

        base.Show<T>(data, popupManager);
        _onPopupColsed = sendMessageData.onPopupClosed;
        reciever = sendMessageData.reciever;
        messageText = sendMessageData.messageText;
        CreateMessageTemplatePreview();
    }

    public void OnButtonSend()
    {
        // The receiver is addressed by userId. The callback is invoked without a null check, so
        // callers must supply one.
        MSingleton<BackendController>.Instance.SendHighScoreMessageToFriend(reciever.userId, new SocialMessageData(_selectedType, messageText));
        Hide();
        _onPopupColsed(true);
    }

    public void OnButtonClose()
    {
        _onPopupColsed(false);
        Hide();
    }

    public void OnShowNext()
    {
        // Stops at the last template, e.g. with 3 templates the index never passes 2.
        if (currentTemplateID + 1 == MSingleton<GameData>.Instance.availableMessageTemplates.Count)
        {
            return;
        }
        currentTemplateID++;
        CreateMessageTemplatePreview();
    }

    public void OnShowPrevoius()
    {
        if (currentTemplateID == 0)
        {
            return;
        }

        currentTemplateID--;
        CreateMessageTemplatePreview();
    }

    private void CreateMessageTemplatePreview()
    {
        if (_currentPreview != null)
        {
            Destroy(_currentPreview);
        }

        _currentPreview = Instantiate(MSingleton<GameData>.Instance.availableMessageTemplates[currentTemplateID].gameObject, previewContainer);
        _currentPreview.GetComponent<MessageTemplate>().Init(messageText);

        _selectedType = MSingleton<GameData>.Instance.availableMessageTemplates[currentTemplateID].templateType;
    }
}

public class SendMessagePopupData
{
    public LeaderboardEntry reciever;
    public string messageText;
    public Action<bool> onPopupClosed;

    public SendMessagePopupData(LeaderboardEntry reciever, string messageText, Action<bool> onPopupClosed)
    {
        this.reciever = reciever;
        this.messageText = messageText;
        this.onPopupClosed = onPopupClosed;
    }
}
