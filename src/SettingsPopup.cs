using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class SettingsPopup : BasePopup
{
    /*
         * UI FIELDS
         */
    public Text      titleLabel;
    public Text      versionLabel;
    public GameObject loginButton;
    public GameObject logOutButton;


    /*
         * PUBLIC METHODS
         */
    public override void Show <T>(T data, PopupManager popupManager)
    {
        // data must be a SettingsPopupData, because the as-cast gives null for other types.
        SettingsPopupData settingsPopupData = data as SettingsPopupData;

        titleLabel.text   = settingsPopupData.popupTitle;
        versionLabel.text = "build: " + Application.version;


        // For now I don't know about user not logInned. But for future logged_off condition could occur. So this code will handle it without any modification in the future
        if (settingsPopupData.isCurrentlyOnline)
        {
            loginButton.SetActive(false);
            logOutButton.SetActive(true);
        }
        else
        {
            loginButton.SetActive(true);
            logOutButton.SetActive(false);
        }

        base.Show(data, popupManager);
    }



    /*
         *  *** UI EVENTS METHODS ***
         */
    public void OnPositiveBtnClicked()
    {
        Hide();
    }



    public void OnButtonDevPopup()
    {
        MSingleton <PopupManager>.Instance.CreateDevPopup(new DevPopupData());
    }


    public void OnButtonLogOut()
    {
        MSingleton <FacebookHelper>.Instance.LogOut();
        // The Facebook session is cleared before the init scene reloads.
        MSingleton <GamePlayController>.Instance.LoadInitScene();
    }


    public void OnButtonLogIn()
    {
        // No login happens here; reloading the init scene leaves it to that scene.
        MSingleton <GamePlayController>.Instance.LoadInitScene();
    }
}

[Serializable]
public class SettingsPopupData
{
    public string popupTitle        = string.Empty;
    /// <summary>
    /// Defaults to offline, which shows the login button.
    /// </summary>
    public bool   isCurrentlyOnline = false;
}
