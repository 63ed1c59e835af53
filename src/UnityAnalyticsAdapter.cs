using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Sends each event as a Unity Analytics custom event, named after its method.
/// </summary>
public class UnityAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter
{
    void Awake()
    {
        // Turned on in Awake so events sent later in the session are recorded.
        Analytics.enabled = true;
        Analytics.deviceStatsEnabled = true;
    }

    public void OnGameOver(int coins, int distance, int score, int rageModeActivations, int boostActivations, int sesionTime)
    {
        //Send Analitics for bussines insights
        Dictionary<string, object> evenData = new Dictionary<string, object>
        {
            {"coins", coins },
            {"distance", distance },
            {"score", score },
            {"rageModeActivations", rageModeActivations },
            {"boostActivations", boostActivations },
            {"sesionTime", sesionTime }
        };
        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("OnGameOver", evenData);
    }

    public void OnSesionCanceledByUser(int sesionTime)
    {

        //Send Analitics for bussines insights
        Dictionary<string, object> evenData = new Dictionary<string, object>
        {
            {"sesionTime", sesionTime }
        };

        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("OnSesionCanceledByUser", evenData);
    }

    public void OnPlayerKilled(string patternName, int sesionTime)
    {
        //Send Analitics for bussines insights
        Dictionary<string, object> evenData = new Dictionary<string, object>
        {
            { "patternName", patternName },
            {"sesionTime", sesionTime }
        };

        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("OnPlayerKilled", evenData);
    }

    public void TryToConnectFoFacebook()
    {
        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("TryToConnectFoFacebook");
    }

    public void SendFriendMesage()
    {
        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("SendFriendMesage");
    }

    public void OpenFriendMessage()
    {
        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("OpenFriendMessage");
    }

    public void UnlockSkin(string skinID)
    {
        //Send Analitics for bussines insights
        Dictionary<string, object> evenData = new Dictionary<string, object>
        {
            {"skinID", skinID }
        };

        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("UnlockSkin", evenData);
    }

    public void OpenTournamentWindow()
    {
        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("OpenTournamentWindow");
    }

    /// <summary>
    /// Sent as the text "True" or "False" rather than a bool.
    /// </summary>
    public void JoinTournament(bool succes)
    {
        //Send Analitics for bussines insights
        Dictionary<string, object> evenData = new Dictionary<string, object>
        {
            {"succes", succes.ToString() }
        };

        // Trigger a CustomEvent that will be collected by Unity Analytics
        Analytics.CustomEvent("JoinTournament", evenData);
    }
}
