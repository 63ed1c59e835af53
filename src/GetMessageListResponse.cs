/*
 * Serializable page of social messages, returned to the callback of GetSocialMesages. The message
 * list starts empty rather than null.
 */
using System.Collections.Generic;

[System.Serializable]
public class GetMessageListResponse
{
    public bool success;
    public List<SocialMessage> messages = new List<SocialMessage>();
}
[System.Serializable]
public class SocialMessage
{
    public string fromId;
    public string message;
    public string messageId;
    public bool notification;
    public string playerId;
    public string summary;
    public string who;
}
