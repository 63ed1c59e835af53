/*
 * Fans game events out to every IAnalyticsAdapter component found on adapterContainer. The adapter
 * list is static, so any code can call the Send methods without a reference, but until Awake fills
 * it they reach nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AnalyticsManager : MonoBehaviour
{
    public GameObject adapterContainer;
    /// <summary>
    /// Replaced wholesale in Awake, so if several managers wake, the last one's adapters are used.
    /// </summary>
    static List<IAnalyticsAdapter> analyticsAdapters = new List<IAnalyticsAdapter>();

    private void Awake()
    {
        analyticsAdapters = adapterContainer.GetComponents<IAnalyticsAdapter>().ToList();
    }

    public static void SendOnGameOver(int coins, int distance, int score, int rageModeActivations, int boostActivations, int sesionTime)
    {
        // Each adapter gets the same arguments in component order, and an adapter that throws
        // stops the ones after it from receiving the event.
        analyticsAdapters.ForEach(o => o.OnGameOver(coins, distance, score, rageModeActivations, boostActivations, sesionTime));
    }

    public static void SendOnSesionCanceledByUser(int sesionTime)
    {
        analyticsAdapters.ForEach(o => o.OnSesionCanceledByUser(sesionTime));
    }

    public static void SendOnPlayerKilled(string patternName, int sesionTime)
    {
        analyticsAdapters.ForEach(o => o.OnPlayerKilled(patternName, sesionTime));
    }

    public static void TryToConnectFoFacebook()
    {
        analyticsAdapters.ForEach(o => o.TryToConnectFoFacebook());
    }

    public static void SendFriendMesage()
    {
        analyticsAdapters.ForEach(o => o.SendFriendMesage());
    }

    public static void OpenFriendMessage()
    {
        analyticsAdapters.ForEach(o => o.OpenFriendMessage());
    }

    public static void UnlockSkin(string skinID)
    {
        analyticsAdapters.ForEach(o => o.UnlockSkin(skinID));
    }

    public static void OpenTournamentWindow()
    {
        analyticsAdapters.ForEach(o => o.OpenTournamentWindow());
    }

    public static void JoinTournament(bool succes)
    {
        analyticsAdapters.ForEach(o => o.JoinTournament(succes));
    }
}
