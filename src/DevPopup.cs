/*
 * Shows a developer popup that lists one button per available game balance setting, labelled with
 * that setting's author; choosing one applies the balance through GamePlayController and closes
 * the popup. Show builds the list before the base popup is displayed. A separate reset action asks
 * for confirmation, then wipes all local data and quits the application. DevPopupData carries no
 * fields and only selects this popup.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class DevPopup : BasePopup
{
    /*
         * UI FIELDS
         */
    public GameObject configIcon;
    public Transform container;

    /*
         * PUBLIC METHODS
         */
    public override void Show <T>(T data, PopupManager popupManager)
    {
        Init();
        base.Show(data, popupManager);
    }

    /*
         * PRIVATE METHODS
         */

    private void Init()
    {
        int counter = 0;
        foreach (GameBalanceScriptable setting in MSingleton <GameData>.Instance.availableBalabceSettings)
        {
            var configGO = GameObject.Instantiate(configIcon, container);
            configGO.transform.localScale = Vector3.one;

            configGO.transform.Find("Text").GetComponent <Text>().text = setting.author;
            // Each foreach iteration has its own setting variable, so every listener applies the
            // balance its button was built for.
            configGO.transform.Find("Button").GetComponent <Button>().onClick.AddListener(() => OnButtonSelect(setting));

            counter++;
        }
    }


    /*
         *  *** UI EVENTS METHODS ***
         */
    public void OnPositiveBtnClicked()
    {
        Hide();
    }


    public void OnButtonSelect(GameBalanceScriptable balance)
    {
        MSingleton <GamePlayController>.Instance.SetNewBalance(balance);
        Hide();
    }


    public void OnButtonResetData()
    {
        MSingleton <PopupManager>.Instance.CreateSimplePopup(new SimplePopupData
        {
            popupTitle = "Are you sure ?",
            popupBody  = "All local data will be removed, and game closed",
            onPositiveBtn = () =>
            {
                // Runs only on the positive confirmation; the negative callback is empty, so
                // declining does nothing here.
                MSingleton <GameData>.Instance.ResetAllLocalData();
                Application.Quit();
            },
            onNegativeBtn = () =>
            {
            }
        }
        );
    }
}

[Serializable]
public class DevPopupData
{
}
