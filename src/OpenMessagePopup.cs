/*
 * Shows one received message, with the sender's name as the title. The message body is parsed from
 * JSON into SocialMessageData. The template prefab whose type matches is then instantiated under
 * the container and given the inner text. When no template matches, an info text is shown and an
 * error is logged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class OpenMessagePopup : BasePopup
{
    SocialMessageData _socialMessageData;

    public Text titleLabel;
    public Transform messageTemplateContainer;
    public Text infoLabel;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        var parsedData = data as OpenMessagePopupData;
        titleLabel.text = parsedData.messageDetails.who;

        base.Show<T>(data, popupManager);

        // The stored message string is itself JSON produced from a SocialMessageData. A null parse
        // result leaves the popup with only its title.
        _socialMessageData = JsonUtility.FromJson<SocialMessageData>(parsedData.messageDetails.message);
        ApplyTemplate();
    }

    private void ApplyTemplate()
    {
        if (_socialMessageData == null)
        {
            return;
        }

        // SingleOrDefault throws if two available templates share a type, so each type must appear
        // once.
        var template = MSingleton<GameData>.Instance.availableMessageTemplates.SingleOrDefault(o => o.templateType == _socialMessageData.type);
        if (template != null)
        {
            var uiTemplate = Instantiate(template, messageTemplateContainer);
            uiTemplate.Init(_socialMessageData.message);
        }
        else
        {
            infoLabel.text = Language.Get("_MSG_CANT_FIND_TEMPLATE");
            Debug.LogError("Template doesnt exists");
        }
    }

    public void OnButtonClose()
    {
        Hide();
    }
}

public class OpenMessagePopupData
{
    public SocialMessage messageDetails;

    public OpenMessagePopupData(SocialMessage messageDetails)
    {
        this.messageDetails = messageDetails;
    }
}

/// <summary>
/// Marked serializable so JsonUtility can write and read its public type and message fields.
/// </summary>
[Serializable]
public class SocialMessageData
{
    public SocialMessageTemplateType type;
    public string message;

    public SocialMessageData(SocialMessageTemplateType type, string message)
    {
        this.type = type;
        this.message = message;
    }
}
