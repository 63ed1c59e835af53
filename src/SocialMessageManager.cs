/*
 * Keeps the player's social messages. At Start and on request it asks the backend for messages,
 * replaces its list with any successful response and pushes the new count to every label.
 * OpenMessageInbox hands the current list to an inbox popup. RemoveMessages drops the given ids
 * locally, updates the labels and asks the backend to remove them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SocialMessageManager : MSingleton<SocialMessageManager>
{
    public List<LabelCounter> messageCountLabels;
    public List<SocialMessage> currentMessages = new List<SocialMessage>();
    
    void Start()
    {
        UpdateListOfMessages();
    }

    public void UpdateListOfMessages()
    {
        MSingleton<BackendController>.Instance.GetSocialMesages(20, 0, OnMessageCountUpdated);
    }

    /// <summary>
    /// Editor context-menu entry that sends a made-up successful response with four messages
    /// through the same handler, so the labels and inbox can be exercised without a backend call.
    /// </summary>
    [ContextMenu("TestMessage")]
    void TestMessage()
    {
        var response = new GetMessageListResponse();
        response.messages = new List<SocialMessage>();
        response.messages.Add(new SocialMessage() { who = "Kawałek gówna", message = JsonUtility.ToJson(new SocialMessageData(SocialMessageTemplateType.Default, "55 666")) });
        response.messages.Add(new SocialMessage() { who = "Kawałek gówna", message = JsonUtility.ToJson(new SocialMessageData(SocialMessageTemplateType.Standard_A, "71 666")) });
        response.messages.Add(new SocialMessage() { who = "Kawałek gówna", message = JsonUtility.ToJson(new SocialMessageData(SocialMessageTemplateType.Default, "77 666")) });
        response.messages.Add(new SocialMessage() { who = "Kawałek gówna", message = JsonUtility.ToJson(new SocialMessageData(SocialMessageTemplateType.Standard_A, "15 666")) });
        response.success = true;
        OnMessageCountUpdated(response);
    }

    void OnMessageCountUpdated(GetMessageListResponse data)
    {
        // A failed response leaves the current list and the labels unchanged.
        if (!data.success)
        {
            return;
        }
        currentMessages.Clear();
        // The response's own list object becomes the current list.
        currentMessages = data.messages;

        messageCountLabels.ForEach(o => o.AddValue(currentMessages.Count));
    }

    public void OpenMessageInbox()
    {
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.Inbox, new InboxPopupData( currentMessages));
    }

    public void RemoveMessages(List<string> ids)
    {
        // Copied with ToList before removing, because removing items while the Where query is
        // enumerating the list would throw.
        var toRemove = currentMessages.Where(o => ids.Contains(o.messageId)).ToList();

        foreach (var message in toRemove)
        {
            currentMessages.Remove(message);
        }

        messageCountLabels.ForEach(o => o.AddValue(currentMessages.Count));

        // The backend call comes after the local update and passes no callback.
        MSingleton<BackendController>.Instance.RemoveMessages(ids, null);
    }
}
