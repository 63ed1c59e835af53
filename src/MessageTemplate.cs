/*
 * Prefab component for one message layout. The message popups match on templateType, and Init sets
 * the displayed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageTemplate : MonoBehaviour
{
    public SocialMessageTemplateType templateType;

    public Text scoreLabel;

    public void Init(string message)
    {
        scoreLabel.text = message;
    }
}
