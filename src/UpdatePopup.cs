/*
 * Popup that always quits the app; the update button first opens the app's store page through a
 * market URL.
 */
using UnityEngine;

public class UpdatePopup : BasePopup
{
    public override void Show<T>(T data, PopupManager popupManager)
    {
        UpdatePopupData castedData = data as UpdatePopupData;
        base.Show(data, popupManager);
    }

    public void OnBtnClose()
    {
        Application.Quit();
    }

    public void OnBtnUpdate()
    {
        Application.OpenURL("market://details?id=com.welnevel.unstoppableRex");
        Application.Quit();
    }
}


public class UpdatePopupData
{

}
