/*
 * Caches the current daily tournament and its leader, and tells the player about a finished
 * tournament they took part in. FetchData runs on Start, on reload and game start messages, and
 * whenever the app regains focus. It asks BackendController for the live tournament, then its
 * leaderboard, which updates any TournamentButton. In parallel, it compares the tournament id
 * saved in PlayerPrefs with the last finished tournament. On a match while the init panel is
 * showing, it clears the saved id, updates the winner and shows the result popup.
 */
using UnityEngine;
using System;

public class TournamentManager : MSingleton<TournamentManager>
{
    public const string PrefsKey = "com.welnevel.unstoppableRex.UserTournamentId";

    private Tournament tournament;
    private LeaderboardEntry leader;
    private bool isPlayerParticipant;

    private Coroutine countdownCoroutine;

    private int remainingSeconds;

    public override void Awake()
    {
        base.Awake();

        // QuickCall lists are static, so these registrations are removed in OnDestroy to release
        // this instance.
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RegisterListener(OnGameStartedMessage);
    }

    private void Start()
    {
        FetchData();
    }

    void OnReloadGame(ReloadGameMessage obj)
    {
        this.FetchData();
    }

    void OnGameStartedMessage(OnGameStartedMessage o)
    {
        this.FetchData();
    }

    void OnApplicationFocus (bool focus)
    {
        if (focus)
            FetchData();
    }

    /// <summary>
    /// The optional callback receives the tournament response, plus the leaderboard response or
    /// null when the tournament fetch failed.
    /// </summary>
    public void FetchData(Action<GetTournamentDataResponse, GetLeaderBoardDataResponse> callback = null)
    {
        // first try to fetch current tournament (live tournament)
        BackendController.Instance.GetCurrentTournament(TournamentNames.daily, (GetTournamentDataResponse tournamentData) =>
        {
            // On failure or with no tournament, the cached tournament and leader keep their
            // previous values.
            if (!tournamentData.success || tournamentData.tournament == null)
            {
                if (callback != null)
                    callback(tournamentData, null);

                return;
            }

            tournament = tournamentData.tournament;

            // fetch the leader board
            string leaderboardId = tournamentData.tournament.leaderboardId;

            // When the leaderboard id is empty, this request is skipped and the callback is not
            // invoked.
            if (!string.IsNullOrEmpty(leaderboardId))
                BackendController.Instance.GetTournamentLeaderboardData(leaderboardId, (GetLeaderBoardDataResponse leaderboardData) =>
                {
                    if (callback != null)
                        callback(tournamentData, leaderboardData);

                    // The first leaderboard entry is taken as the leader, and an empty or missing
                    // list clears it.
                    if (leaderboardData.leaderboard == null || leaderboardData.leaderboard.Count == 0)
                        leader = null;
                    else
                        leader = leaderboardData.leaderboard[0];

                    TournamentButton tournamentButton = FindObjectOfType<TournamentButton>();

                    if (tournamentButton != null)
                        tournamentButton.SetLeader(leader);

                    return;
                });


            // PlayerPrefs returns an empty string when no id is saved, which ends the check just
            // below.
            string userTid = GetUserTournamentId();
            string currTid = tournamentData.tournament != null ? tournamentData.tournament.id : null;
            // dont check previous tournament results if the player is participating on the current one
            if (string.IsNullOrEmpty(userTid) || (!string.IsNullOrEmpty(currTid) && userTid.Equals(currTid)))
                return;

            // This request runs without waiting for the leaderboard response above.
            BackendController.Instance.GetLastFinishedTournament(TournamentNames.daily, (GetTournamentDataResponse lastFinishedTournamentData) =>
            {
                if (!lastFinishedTournamentData.success)
                    return;


                // remove the entry for the user tournament id so it won't notify again about the result
                string lastTid = lastFinishedTournamentData.tournament != null ? lastFinishedTournamentData.tournament.id : null;
                // Any exception here, such as no object tagged Main, is swallowed before the saved
                // id is cleared, so the check repeats on the next fetch.
                try
                {
                    if (GameObject.FindGameObjectWithTag("Main").GetComponent<UiManager>().CurrentView is PanelInit)
                    {
                        // The saved id is cleared even when it does not match the last finished
                        // tournament, so an old id cannot trigger a later popup.
                        SaveUserTournamentId(null);
                        if (userTid.Equals(lastTid))
                        {
                            // The skin inventory is rebuilt only once the backend reports the
                            // winner update.
                            BackendController.Instance.UpdateLastTournamentWiner( OnLastWinnerUpdated );
                            ShowResultPopup();
                        }
                    }
                }
                catch { }
            });
        });
    }

    private void OnLastWinnerUpdated()
    {
        GameData.Instance.skinManagement.RegenerateSkinInventory();

    }

    public Tournament GetCachedTournament()
    {
        return tournament;
    }

    public LeaderboardEntry GetCachedLeader()
    {
        return leader;
    }

    #region USER_RESULTS_PERSIS

    public void SaveUserTournamentId(string tournamentId)
    {
        // A null or empty id removes the key instead of storing an empty value.
        if (string.IsNullOrEmpty(tournamentId))
            PlayerPrefs.DeleteKey(PrefsKey);
        else
            PlayerPrefs.SetString(PrefsKey, tournamentId);

        // Save writes the change to disk at once rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public string GetUserTournamentId()
    {
        return PlayerPrefs.GetString(PrefsKey);
    }
    #endregion

    public void ShowResultPopup()
    {
        MSingleton<PopupManager>.Instance.CreatePopup<TournamentWinnerPopupData>(PopupType.TournamentWinnerPopup, new TournamentWinnerPopupData());
    }


    private void OnDestroy()
    {
        // RemoveListner matches on delegate equality, so these method groups remove the ones
        // registered in Awake.
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RemoveListner(OnGameStartedMessage);
    }
}
