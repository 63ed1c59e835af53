/*
 * Shows the daily tournament. Init resets the view, then asks the tournament manager for
 * tournament and leaderboard data and the backend for the player's own entry; these callbacks can
 * return in either order. Tournament data fills the award and fee labels and starts a
 * once-per-second countdown. The join button shows only while a tournament is loaded, time remains
 * and the player is not known to have joined. When time runs out, a finished label and info button
 * appear. Hide stops the countdown, destroys the created rows and clears the nullable state so the
 * next Show starts fresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentPopup : BasePopup
{
    /// <summary>
    /// Prefix format for award and fee counts, so 50 tokens shows as "x 50".
    /// </summary>
    private const string CountFormat = "x {0}";
    [SerializeField] private Text awardCoinsLabel;
    [SerializeField] private Text awardTokensLabel;
    [SerializeField] private Text timerLabel;
    [SerializeField] private Button joinButton;
    [SerializeField] private Text feeLabel;
    [SerializeField] private Transform listContainer;
    [SerializeField] private TournamentPlayerItem listItemPrefab;
    [SerializeField] private GameObject progressIndicator;
    [SerializeField] private Transform advertisementContainer;

    [SerializeField] private Color evenPlayerListItemBackground;
    [SerializeField] private Color oddPlayerListItemBackground;

    /// <summary>
    /// Rows created by OnPlayerListDownloaded, kept so Hide can destroy them.
    /// </summary>
    private readonly List<TournamentPlayerItem> allLeaderboardEntries = new List<TournamentPlayerItem>();

    private Tournament tournament;
    /// <summary>
    /// Null means no successful answer yet; IsPlayerJoined treats that as not joined.
    /// </summary>
    private bool? playerAlreadyJoined = null;
    /// <summary>
    /// Null until Countdown starts, which keeps the join button hidden and the finished state off.
    /// </summary>
    private int? remainingSeconds = null;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        Init();
        base.Show(data, popupManager);
    }

    private void Init()
    {
        awardCoinsLabel.transform.parent.gameObject.SetActive(false);
        awardTokensLabel.transform.parent.gameObject.SetActive(false);
        // Shows a zero timer until tournament data starts the countdown.
        timerLabel.text = ConstructTimerString(0);
        UpdateJoinButton();
        UpdateTounamentIsFinishedState();
        progressIndicator.SetActive(true);
        advertisementContainer.gameObject.SetActive(false);
        MSingleton<TournamentManager>.Instance.FetchData(OnGetAllDataObtained);
        MSingleton<BackendController>.Instance.GetPlayerTournament(TournamentNames.daily, OnGetPlayerTournamentObtained);
        AnalyticsManager.OpenTournamentWindow();

        // Clearing the listeners first keeps repeated Show calls from stacking handlers.
        calculatingWinnerButton.onClick.RemoveAllListeners();
        calculatingWinnerButton.onClick.AddListener(OnClickCalculatingWinnerButton);
    }

    public void OnBtnShowLastWinner()
    {
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.TournamentWinnerPopup, new TournamentWinnerPopupData());
    }

    /// <summary>
    /// Unity calls this on pause; hiding stops the countdown, so reopening fetches a fresh
    /// remaining time.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
            Hide();
    }

    public override void Hide()
    {
        base.Hide();
        // Stops Countdown so it cannot touch the labels after the state below is cleared.
        StopAllCoroutines();
        foreach (TournamentPlayerItem item in allLeaderboardEntries)
        {
            Destroy(item.gameObject);
        }
        allLeaderboardEntries.Clear();
        tournament = null;
        remainingSeconds = null;
        playerAlreadyJoined = null;
    }

    public void OnBtnClose()
    {
        this.Hide();
    }

    public void OnBtnJoin()
    {
        JoinTournamentPopupData data = new JoinTournamentPopupData(this, tournament);
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.JoinTournamentPopup, data);
    }

    private void OnGetAllDataObtained(GetTournamentDataResponse tournamentData, GetLeaderBoardDataResponse leaderboardData)
    {
        OnGetTournamentObtained(tournamentData);
        OnPlayerListDownloaded(leaderboardData);
    }

    private void OnGetTournamentObtained(GetTournamentDataResponse data)
    {
        // A failed or empty response leaves tournament null, so no countdown starts and the join
        // button stays hidden.
        if (!data.success || data.tournament == null)
            return;

        tournament = data.tournament;

        string leaderboard = data.tournament.leaderboardId;
        TournamentAward award = data.tournament.award;
        TournamentFee fee = data.tournament.fee;

        if (award != null)
        {
            if (award._COINS > 0)
            {
                awardCoinsLabel.transform.parent.gameObject.SetActive(true);
                awardCoinsLabel.text = string.Format(CountFormat, award._COINS);
            }
            if (award._TOKENS > 0)
            {
                awardTokensLabel.transform.parent.gameObject.SetActive(true);
                awardTokensLabel.text = string.Format(CountFormat, award._TOKENS);
            }
        }

        // Countdown reads tournament.remainingSeconds, so it must start after tournament is
        // assigned.
        StartCoroutine(Countdown());

        if (fee != null)
        {
            feeLabel.text = string.Format(CountFormat, fee._TOKENS);
        }
    }

    private void OnGetPlayerTournamentObtained(GetTournamentDataResponse data)
    {
        // Ignores answers arriving after the popup was destroyed (Unity null check) or
        // deactivated.
        if (!progressIndicator || !gameObject.activeSelf)
            return;
        
        // A failed answer keeps the earlier value; success with no tournament means not joined.
        if (data.success)
            playerAlreadyJoined = !(data.tournament == null);
        UpdateJoinButton();
    }

    /// <summary>
    /// Decrements before waiting, so a start of 3 shows 2 at once, then 1 and 0 a second apart, and
    /// after one more second hides the join button and shows the finished state. Real-time waits
    /// keep it ticking when timeScale is zero.
    /// </summary>
    private IEnumerator Countdown()
    {
        remainingSeconds = tournament.remainingSeconds;
        UpdateJoinButton();
        while (remainingSeconds > 0)
        {
            remainingSeconds--;
            timerLabel.text = ConstructTimerString(remainingSeconds.Value);
            yield return new WaitForSecondsRealtime(1);
        }
        UpdateJoinButton();
        UpdateTounamentIsFinishedState();
    }

    private void UpdateJoinButton()
    {
        if (tournament == null || !remainingSeconds.HasValue || remainingSeconds <= 0 || IsPlayerJoined)
        {
            joinButton.gameObject.SetActive(false);
        }
        else
        {
            joinButton.gameObject.SetActive(true);
        }
    }
    private bool IsPlayerJoined => playerAlreadyJoined != null &&
                                   playerAlreadyJoined.Value == true;

    [Header("Tournament is Finished  references")]
    [SerializeField] private Transform finishedLabel;
    [SerializeField] private Button calculatingWinnerButton;

    private void OnClickCalculatingWinnerButton()
    {
        MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_TOURNAMENT_WILL_RECEIVE_RESULT"));
    }
    /// <summary>
    /// If tournament is over, show 'calcutating final position message'
    /// </summary>
    private void UpdateTounamentIsFinishedState()
    {
        // Finished needs a loaded tournament and a countdown that has reached zero; a null count
        // stays unfinished.
        bool isFinished = tournament != null &&
                          remainingSeconds != null &&
                          remainingSeconds <= 0;
        
        finishedLabel.gameObject.SetActive(isFinished);
        calculatingWinnerButton.gameObject.SetActive(isFinished);
    }

    private string ConstructTimerString(int remainingSeconds)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(remainingSeconds);
        // The localized text takes days, hours, minutes and seconds as {0} to {3}; 90061 seconds
        // gives 1, 1, 1, 1.
        return string.Format(Language.Get("_TOURNAMENT_POPUP_TIMER_TEXT"), timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    /// <summary>
    /// Requests one leaderboard by id and sends the result to the same handler as the combined
    /// fetch.
    /// </summary>
    private void LoadPlayers(string leaderboardId)
    {
        MSingleton<BackendController>.Instance.GetTournamentLeaderboardData(leaderboardId, OnPlayerListDownloaded);
    }

    private void OnPlayerListDownloaded(GetLeaderBoardDataResponse data)
    {
        if (!progressIndicator || !gameObject.activeSelf)
            return;

        progressIndicator.SetActive(false);
        // The ad shows for players not joined, but is hidden again below when a valid leaderboard
        // arrives, so it stays only when the data is missing.
        if (!IsPlayerJoined)
            advertisementContainer.gameObject.SetActive(true);

        if (data == null || !data.success || data.leaderboard == null)
            return;
        advertisementContainer.gameObject.SetActive(false);
        
        // Rows alternate colours starting with the odd colour: odd, even, odd, and so on.
        Color itemBackground = oddPlayerListItemBackground;

        foreach (LeaderboardEntry entry in data.leaderboard)
        {
            TournamentPlayerItem item = Instantiate(listItemPrefab, listContainer);
            item.Init(entry, itemBackground);
            allLeaderboardEntries.Add(item);
            itemBackground = oddPlayerListItemBackground == itemBackground ? evenPlayerListItemBackground : oddPlayerListItemBackground;
        }
    }
}


public class TournamentPopupData
{

}
