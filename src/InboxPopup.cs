/*
 * Lists inbox messages and batches their removal. Show instantiates one entry per message and
 * hands each entry this popup. Entries report deletions through MarkAsRemoved, and OnButtonClose
 * sends all collected IDs to SocialMessageManager in one call before hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InboxPopup : BasePopup
{
    public GameObject messageEntryPrefab;
    public Transform messageContainer;
    private List<SocialMessage> messages;

    public GameObject noMessagesLabel;

    readonly List<string> _messagesToRemove = new List<string>();

    public override void Show<T>(T data, PopupManager popupManager)
    {
        var parsedData = data as InboxPopupData;
        messages = parsedData.messages;
        base.Show<T>(data, popupManager);

        // The empty-inbox label is shown only when the list has no messages.
        noMessagesLabel.SetActive(messages.Count == 0);

        foreach (var message in messages)
        {
            var messageEntry = UnityEngine.Object.Instantiate(messageEntryPrefab, messageContainer);
            messageEntry.GetComponent<UiMessageEntry>().Init(this, message);
        }
    }

    public void MarkAsRemoved(string messageID)
    {
        // Duplicate IDs are ignored, so a message marked twice is sent for removal once.
        if (!_messagesToRemove.Contains(messageID))
        {
            _messagesToRemove.Add(messageID);
        }
    }

    public void OnButtonClose()
    {
        if (_messagesToRemove.Count > 0)
        {
            MSingleton<SocialMessageManager>.Instance.RemoveMessages(_messagesToRemove);
        }
        Hide();
    }
}

public class InboxPopupData
{
    public List<SocialMessage> messages;

    public InboxPopupData(List<SocialMessage> messages)
    {
        this.messages = messages;
    }
}
