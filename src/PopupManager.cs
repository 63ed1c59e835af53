/*
 * Persistent singleton that creates popups, info messages and waiting screens under a container
 * found by tag in the current scene. Prefab popups are looked up by PopupType, shown with their
 * data, and destroyed when they report OnPopupHided. It also listens for top-score messages sent
 * through QuickCall and shows each one as an info popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupManager : MSingleton<PopupManager>
{
    public Transform popupContainer;

    public List<BasePopup> popupReferences;

    public GameObject waitingScreenPrefab;
    public GameObject infoPopupRef;

    public override void Awake()
    {
        base.Awake();
        FindPopupContainer();
        QuickCall<OnNewLeaderboardTopScoreMessage>.RegisterListener(OnNewLeaderboardTopScore);
    }

    /// <summary>
    /// Unity calls this after a scene loads. Only the live instance looks up the container again,
    /// because the container is found by tag in the new scene.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (MSingleton<PopupManager>.Instance == this)
        {
            FindPopupContainer();
        }
    }

    private void OnNewLeaderboardTopScore(OnNewLeaderboardTopScoreMessage o)
    {
        CreateInfoPopup(o.message);
    }

    private void FindPopupContainer()
    {
        GameObject containerObject = GameObject.FindGameObjectWithTag("PopupContainer");
        // Null when no object has the tag; CreatePopup and CreateInfoPopup then return without
        // creating anything.
        popupContainer = containerObject != null ? containerObject.transform : null;

        if (popupContainer == null)
        {
            Debug.LogError("Can't find popup container!");
        }
    }

    public void OnPopupHided(BasePopup popup)
    {
        Destroy(popup.gameObject);
    }

    public void CreateInfoPopup(string infoText)
    {
        if (popupContainer == null)
        {
            return;
        }

        GameObject popup = Instantiate(infoPopupRef, popupContainer);
        popup.GetComponent<InfoPopup>().Init(infoText);
    }


    public void CreatePopup<T>(PopupType type, T data)
    {
        if (popupContainer == null)
        {
            Debug.LogError("Can't find popup container!");
            return;
        }

        // SingleOrDefault allows at most one reference per type; two references with the same type
        // throw.
        BasePopup popup = popupReferences.SingleOrDefault(o => o.Type == type);
        if (popup != null)
        {
            GameObject popupObject = Instantiate(popup, popupContainer).gameObject;
            BasePopup item = popupObject.GetComponent<BasePopup>();
            // Each call creates a new instance, so the same popup type can be open more than once.
            item.Show(data, this);
        }
        else
        {
            Debug.LogError("Can't find popup reference!");
        }
    }

    public void CreateSimplePopup(SimplePopupData data)
    {
        CreatePopup(PopupType.SimplePopup, data);
    }

    /// <summary>
    /// The developer popup has no PopupType, so its reference is found by its class.
    /// </summary>
    public void CreateDevPopup(DevPopupData data)
    {
        // Unlike CreatePopup, this allows any number of DevPopup references and uses the first
        // one.
        BasePopup popup = popupReferences.OfType<DevPopup>().FirstOrDefault();
        if (popupContainer == null || popup == null)
        {
            Debug.LogError("Can't find popup reference!");
            return;
        }

        Instantiate(popup, popupContainer).Show(data, this);
    }

    public GameObject CreateWaitingScreen(string infoText, bool allowToClose = false)
    {
        // Returned so the caller can destroy it when its work ends, as BuyItemUpgradePopup does.
        GameObject waitingScreen = Instantiate(waitingScreenPrefab, popupContainer);
        waitingScreen.GetComponent<WaitingScreen>().Show(infoText,allowToClose);

        return waitingScreen;
    }



    private void OnDestroy()
    {
        QuickCall<OnNewLeaderboardTopScoreMessage>.RemoveListner(OnNewLeaderboardTopScore);
    }
}
