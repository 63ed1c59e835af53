/*
 * Asks for a user name, clearing the input on each Show. The button passes any non-empty text to
 * the caller's onNameSelected and then hides; empty input keeps the popup open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SetUserNamePopup : BasePopup
{
    public InputField usernameInput;
    SetUserNamePopupData _popupData;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        usernameInput.text = string.Empty;
        _popupData = data as SetUserNamePopupData;
        base.Show<T>(data, popupManager);
    }

    public void OnBtnSetName()
    {
        // Only empty text is rejected, so a name made only of spaces is accepted as is.
        if (!string.IsNullOrEmpty(usernameInput.text))
        {
            _popupData.onNameSelected(usernameInput.text);
            Hide();
        }
    }
}

public class SetUserNamePopupData
{
    public Action<string> onNameSelected;

    public SetUserNamePopupData(Action<string> onNameSelected)
    {
        this.onNameSelected = onNameSelected;
    }
}
