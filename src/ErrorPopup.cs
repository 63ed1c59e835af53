/*
 * Displays the body text from ErrorPopupData. Its only button quits the application rather than
 * hiding the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorPopup : BasePopup
{
    public Text bodyLabel;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        var errorPopupData = data as ErrorPopupData;
        bodyLabel.text = errorPopupData.popupBody;

        base.Show<T>(data, popupManager);
    }

    public void OnBtnClicked()
    {
        Application.Quit();
    }
}

public class ErrorPopupData
{
    public string popupBody;

    public ErrorPopupData(string body)
    {
        popupBody = body;
    }
}
