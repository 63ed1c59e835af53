/*
 * Close hides the popup, while connect asks GamePlayController to load the init scene without
 * hiding first.
 */
using UnityEngine;

public class FbLoginBonusPopup : BasePopup
{


    public void OnBtnClose()
    {
        Hide();
    }

    public void OnButtonConnect()
    {
        MSingleton<GamePlayController>.Instance.LoadInitScene();
    }


}

public class FbLoginBonusPopupData
{
    public FbLoginBonusPopupData()
    {
    }
}
