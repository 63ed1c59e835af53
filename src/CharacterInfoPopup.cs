/*
 * Shows a sprite and a message taken from CharacterInfoPopupData, filled in after the base popup
 * is shown, with a close button that only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfoPopup : BasePopup
{
    public Image icon;
    public Text label;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show<T>(data, popupManager);

        var parsedData = data as CharacterInfoPopupData;
        icon.sprite = parsedData.icon;
        label.text = parsedData.message;
    }

    public void OnBtnClose()
    {
        Hide();
    }
}

[System.Serializable]
public class CharacterInfoPopupData
{
    public string message;
    public Sprite icon;

    public CharacterInfoPopupData(string message, Sprite icon)
    {
        this.message = message;
        this.icon = icon;
    }
}
