/*
 * One row in the inbox popup. Opening it logs analytics, marks the message id as removed in the
 * popup, opens a popup showing the message and destroys the row.
 */
using System;
using UnityEngine;

public class UiMessageEntry : MonoBehaviour
{
    private SocialMessage _socialMessageData;
    private InboxPopup _popup;
    public Animator iconAnimator;

    public void Init(InboxPopup popup, SocialMessage messageData)
    {
        _popup = popup;
        _socialMessageData = messageData;

        // A random normalized start time keeps the icon loops of rows created together out of
        // step.
        iconAnimator.Play("Loop", 0, UnityEngine.Random.Range(0f, 0.99f));
    }

    public void OnButtonOpen()
    {
        AnalyticsManager.OpenFriendMessage();

        _popup.MarkAsRemoved(_socialMessageData.messageId);

        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.OpenMessage, new OpenMessagePopupData(_socialMessageData));

        Destroy(gameObject);
    }
}
