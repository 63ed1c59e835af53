/*
 * Rating prompt. Rate opens the store page and hides. Later hides and sets the "RateUsCounter"
 * preference to 0. Close only hides.
 */
using UnityEngine;

public class RateUsPopup : BasePopup
{
    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show<T>(data, popupManager);
    }

    public void OnBtnClose()
    {
        Hide();
    }

    public void OnButtonLater()
    {
        Hide();
        PlayerPrefs.SetInt("RateUsCounter", 0);
    }

    public void OnBtnRate()
    {
        Application.OpenURL("market://details?id=com.example.game");
        Hide();
    }

}

public class RateUsPopupData
{
    public RateUsPopupData()
    {
    }
}
