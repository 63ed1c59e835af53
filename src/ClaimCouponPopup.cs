/*
 * Sends the typed coupon code to BackendController.ApplyCoupon and keeps a waiting screen up until
 * the callback reports the result in an info popup. The popup closes only when the coupon is
 * applied; on failure it stays open for another try.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClaimCouponPopup : BasePopup
{
    public InputField inputField;

    private GameObject _currentWaitingScreen;

    public void OnBtnClose()
    {
        Hide();
    }

    public void OnBtnClaim()
    {
        if (string.IsNullOrEmpty(inputField.text))
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_WRONG_COUPON"));
        }
        else
        {
            BackendController.ApplyCoupon(inputField.text, ClaimCallback);
            _currentWaitingScreen = MSingleton<PopupManager>.Instance.CreateWaitingScreen(Language.Get("_PROCESSING"));
        }
    }

    private void ClaimCallback(bool succes, string info)
    {
        if (!succes)
        {
            // Debug builds show the backend's own info text, while other builds show the generic
            // wrong-coupon message.
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Debug.isDebugBuild ? info : Language.Get("_WRONG_COUPON"));
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_COUPON_APPLIED"));
            this.Hide();
        }

        if (_currentWaitingScreen)
        {
            Destroy(_currentWaitingScreen);
            _currentWaitingScreen = null;
        }
    }
}

[System.Serializable]
public class ClaimCouponPopupData
{
    public ClaimCouponPopupData()
    {
    }
}
