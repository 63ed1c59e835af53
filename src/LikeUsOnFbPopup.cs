/*
 * Opens the game's social page in the browser and, in the same click, claims a single-use bonus
 * under a fixed key. The caller's callback is handed to the backend to receive the result.
 */
using UnityEngine;

public class LikeUsOnFbPopup : BasePopup
{
    private const string FACEBOOK_URL = "https://www.facebook.com/example-game-page/";

    private System.Action<bool> _callback;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        var parsedData = data as LikeUsOnFbPopupData;
        _callback = parsedData.callback;
        
        base.Show<T>(data, popupManager);
    }

    public void OnBtnClose()
    {
        Hide();
    }

    public void OnButtonLike()
    {
        Application.OpenURL(FACEBOOK_URL);
        // The popup hides right away, so the claim's outcome reaches only the caller's callback.
        MSingleton<BackendController>.Instance.ClaimSingleUseBonus("FacebookLikeBonusClaimed", _callback);
        Hide();
    }
}

public class LikeUsOnFbPopupData
{
    public System.Action<bool> callback;

    public LikeUsOnFbPopupData(System.Action<bool> callback)
    {
        this.callback = callback;
    }
}
