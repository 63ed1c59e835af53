/*
 * Manages the scene UI panels for UiPanelType. It registers for reload and game-start messages on
 * Awake, removes them on destroy, and shows the default panel on Start when that option is
 * enabled. Each reload shows the default panel again and advances a persisted game counter that
 * can trigger the rate-us popup.
 */
using System;
using System.Linq;
using QUALARA;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiManager : MController<UiPanelType>
{
    public override void Awake()
    {
        base.Awake();
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);

        QuickCall<OnGameStartedMessage>.RegisterListener(OnGameStartedMessage);
    }

    private void Start()
    {
        if (showDefaultPanel)
            ShowDefaultPanel();
    }

    public T GetPanel<T>(UiPanelType panelType) where T : MView<UiPanelType>
    {
        // SingleOrDefault throws if two panels share a type. The method returns null when no panel
        // matches or the match is not of type T.
        return panels.SingleOrDefault(o => o.Type == panelType) as T;
    }

    private void OnGameStartedMessage(OnGameStartedMessage o)
    {
        PanelInGame panel = GetPanel<PanelInGame>(UiPanelType.InGame);
    }

    private void OnReloadGame(ReloadGameMessage obj)
    {
        ShowDefaultPanel();
        CheckRateUsPopup();
    }

    private void CheckRateUsPopup()
    {
        // Example: with a threshold of 3, the popup appears on the reload that reads a stored 3.
        // The counter keeps rising afterwards, so the equality holds only once per stored counter.
        int gameCounter = PlayerPrefs.GetInt("RateUsCounter", 0);
        // Show popup
        if (gameCounter == ConstData.SHOW_RATEUS_POPUP_AFTER)
        {
            PopupManager.Instance.CreatePopup(PopupType.RateUs, new RateUsPopupData());
        }

        // Increase Counter
        gameCounter++;
        PlayerPrefs.SetInt("RateUsCounter", gameCounter);
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RemoveListner(OnGameStartedMessage);
    }
}
