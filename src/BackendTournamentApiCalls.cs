/*
 * Wraps the GameSparks tournament server events as static calls that report back through
 * callbacks. Each call sends a LogEventRequest whose event key is a TournamentEvents name and
 * whose attributes carry the tournament name, id, score or partition. The three tournament getters
 * share one private helper, which turns the "tournament" script data into a Tournament with
 * JsonUtility. Joining a tournament also copies the returned coin and token balances into
 * GameData. Submitting a score first looks up the player's daily tournament to get its leaderboard
 * partition, then sends the score in a second request.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackendTournamentApiCalls : MonoBehaviour
{
    public static void GetCurrentTournament(TournamentNames name, Action<GetTournamentDataResponse> callback)
    {        
        GetTournamentByEvent(TournamentEvents._GET_CURRENT_TOURNAMENT, name, callback);
    }

    public static void GetLastFinishedTournament(TournamentNames name, Action<GetTournamentDataResponse> callback)
    {
        GetTournamentByEvent(TournamentEvents._GET_LAST_FINISHED_TOURNAMENT, name, callback);
    }

    public static void GetPlayerTournament(TournamentNames name, Action<GetTournamentDataResponse> callback)
    {
        GetTournamentByEvent(TournamentEvents._GET_PLAYER_TOURNAMENT, name, callback);
    }

    /// <summary>
    /// The public getters always pass a name, but the helper accepts null and then sends no "_NAME"
    /// attribute. On error, the result keeps the default Tournament built by
    /// GetTournamentDataResponse, so it is not null. On success, tournament is null when the
    /// response has no "tournament" data. Callers should check success before reading tournament.
    /// </summary>
    private static void GetTournamentByEvent(TournamentEvents tournamentEvent, TournamentNames? name, Action<GetTournamentDataResponse> callback)
    {
        LogEventRequest request = new LogEventRequest();
        request.SetEventKey(tournamentEvent.ToString());
        if (name.HasValue)
            request.SetEventAttribute("_NAME", name.ToString());
        request.Send((response =>
            {
                GetTournamentDataResponse result = new GetTournamentDataResponse();
                if (response.HasErrors)
                {
                    Debug.LogError("GET TOURNAMENT ERROR (" + tournamentEvent.ToString() + ", " + name.ToString() + ") " + response.JSONString);
                    result.success = false;
                    callback(result);
                    return;
                }

                if (Debug.isDebugBuild)
                    Debug.Log("GET TOURNAMENT Response (" + response.JSONString + ")");

                var scriptData = response.ScriptData.GetGSData("tournament");
                Tournament tournament = null;
                if (scriptData != null)
                {
                    tournament = JsonUtility.FromJson<Tournament>(scriptData.JSON);
                }

                result.success = true;
                result.tournament = tournament;
                callback(result);
            }));
    }

    public static void JoinTournament(string tournamentId, Action<bool, string> callback)
    {
        new LogEventRequest()
            .SetEventKey(TournamentEvents._JOIN_TO_TOURNAMENT.ToString())
            .SetEventAttribute("_TOURNAMENT_ID", tournamentId)
            .Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.LogError("JOINT TOURNAMENT ERROR (" + tournamentId + ") " + response.JSONString);
                    callback(false, response.Errors.JSON);
                    return;
                }

                if (Debug.isDebugBuild)
                    Debug.Log("JOINT TOURNAMENT Response (" + response.JSONString + ")");
                // A missing "CurrentCoins" or "CurrentTokens" value becomes 0 before it is passed
                // to SetCurrencies.
                int coinsAmount = (int)response.ScriptData.GetNumber("CurrentCoins").GetValueOrDefault(0);
                int tokensAmount = (int)response.ScriptData.GetNumber("CurrentTokens").GetValueOrDefault(0);
                Dictionary<string, int> players_currency_data = new Dictionary<string, int>() {
                    { "_COINS", coinsAmount },
                    { "_TOKENS", tokensAmount } };
                MSingleton<GameData>.Instance.SetCurrencies(players_currency_data);

                // On success the callback gets an empty string; on failure it gets the error JSON.
                callback(true, string.Empty);
            });
    }

    public static void SendTournamentScore(int score)
    {
        // The score is dropped without notice if the daily tournament lookup fails, returns no
        // tournament, or has no partition.
        GetPlayerTournament(TournamentNames.daily, (response) =>
        {
            if (!response.success || response.tournament == null || string.IsNullOrEmpty(response.tournament.leaderboardPartition))
                return;

            new LogEventRequest()
                .SetEventKey(TournamentEvents._SUBMIT_SCORE_TOURNAMENT.ToString())
                .SetEventAttribute("_SCORE", score)
                .SetEventAttribute("_PARTITION", response.tournament.leaderboardPartition)
                .Send((scoreResponse) =>
                {
                    // Score submission is only logged, and only in debug builds. Callers get no
                    // result.
                    if (Debug.isDebugBuild)
                        Debug.Log("SUBMIT_SCORE_TOURNAMENT result " + !scoreResponse.HasErrors);
                });
        });
    }
}

#region JSON Models
[Serializable]
public class Tournament
{
    public string id;
    public string name;
    public string leaderboardId;
    public string leaderboardPartition;
    public int remainingSeconds;
    public LeaderboardEntry winner;    
    public int maxParticipantsAmount;
    public TournamentAward award;
    public TournamentFee fee;

    /// <summary>
    /// JsonUtility does not serialize this private field. It holds the local time at which the
    /// instance was created, and remainingSeconds counts down from that moment.
    /// </summary>
    private DateTime receiveTournamentDate = DateTime.Now;

    public int GetRealRemainingSeconds()
    {
        TimeSpan timePassedFromReceiveTournamentData = DateTime.Now - receiveTournamentDate;
        // The elapsed time is subtracted and the result truncated. For example, remainingSeconds
        // 300 with 120.7 s elapsed gives 179.
        int secondsStillRemaining = (int)(remainingSeconds - timePassedFromReceiveTournamentData.TotalSeconds);
        // Clamped so that an expired tournament reports 0 and never a negative value. For example,
        // 300 s remaining with 400 s elapsed gives 0.
        if (secondsStillRemaining < 0)        
            secondsStillRemaining = 0;
        return secondsStillRemaining;
    }
}

[Serializable]
public class TournamentAward
{
    /// <summary>
    /// The field names match the JSON keys, so JsonUtility fills them directly.
    /// </summary>
    public int _COINS;
    public int _TOKENS;
}

[Serializable]
public class TournamentFee
{
    public int _TOKENS;
}

[Serializable]
public class GetTournamentDataResponse
{
    public bool success = false;
    /// <summary>
    /// Starts as a new empty Tournament, so error results carry a non-null tournament with default
    /// values.
    /// </summary>
    public Tournament tournament = new Tournament();
}

#endregion
