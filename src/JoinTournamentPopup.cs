/*
 * Runs the confirmation popup for entering a tournament. Show takes the tournament and the calling
 * popup from a JoinTournamentPopupData and puts the entry fee into the join button label. Joining
 * first checks the player's token balance, then asks the backend to join behind a waiting screen.
 * The backend callback removes that screen and reports the result; on success it saves the
 * tournament id and closes both this popup and its parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class JoinTournamentPopup : BasePopup
{
    [SerializeField] private Button joinButton;
    
    private Tournament tournament;
    private TournamentPopup parentPopup;
    private GameObject waitingScreen;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        // Data is expected to be a JoinTournamentPopupData; any other type casts to null here.
        JoinTournamentPopupData castedData = data as JoinTournamentPopupData;
        tournament = castedData.tournament;
        parentPopup = castedData.parentPopup;
        Init(tournament);
        base.Show(data, popupManager);
    }

    public void Init(Tournament tournament)
    {
        this.tournament = tournament;
        // The button label's current text is the format string, and the token fee fills its {0}
        // placeholder.
        joinButton.GetComponentInChildren<Text>().text = string.Format(joinButton.GetComponentInChildren<Text>().text, tournament.fee._TOKENS);
    }

    public void OnBtnClose()
    {
        this.Hide();
    }

    public void OnBtnCancel()
    {
        this.Hide();
    }

    public void OnBtnJoin()
    {
        // A missing tournament or id makes the join a no-op.
        if (this.tournament == null || string.IsNullOrEmpty(this.tournament.id))
            return;
        if (MSingleton<GameData>.Instance.GetCurrency("_TOKENS") < this.tournament.fee._TOKENS)
        {
            // With too few tokens the button is disabled for three seconds, so repeated taps
            // cannot stack info popups, and then re-enabled by the delayed EnableJoinButton.
            joinButton.enabled = false;
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_NOT_ENOUGH_GEMS"));
            Invoke(nameof(EnableJoinButton), 3f);
            return;
        }

        // The button stays disabled while the request is pending; the callback re-enables it on
        // failure and hides the popup on success.
        joinButton.enabled = false;
        waitingScreen = MSingleton<PopupManager>.Instance.CreateWaitingScreen(Language.Get("_PROCESSING"), false);
        MSingleton<BackendController>.Instance.JoinTournament(this.tournament.id, this.OnJoinTournamentResult);
    }

    private void OnJoinTournamentResult(bool succes, string info)
    {
        AnalyticsManager.JoinTournament(succes);
        // The waiting screen is destroyed whatever the result.
        Destroy(waitingScreen);
        if (!succes)
        {
            // Debug builds show the backend's raw info text, while other builds show a localized
            // message.
            if (Debug.isDebugBuild)
            {
                MSingleton<PopupManager>.Instance.CreateInfoPopup(info);
            }
            else
            {
                MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_TOURNAMENT_CANT_JOIN"));
            }

            joinButton.enabled = true;
        }
        else
        {
            MSingleton<PopupManager>.Instance.CreateInfoPopup(Language.Get("_TOURNAMENT_JOIN_SUCCESS"));
            MSingleton<TournamentManager>.Instance.SaveUserTournamentId(tournament.id);
            Hide();
            if( parentPopup != null )
                parentPopup.Hide();
        }
    }
    private void EnableJoinButton()
    {
        joinButton.enabled = true;
    }
}


[Serializable]
public class JoinTournamentPopupData
{
    public TournamentPopup parentPopup;
    public Tournament tournament;

    public JoinTournamentPopupData(TournamentPopup parentPopup, Tournament tournament)
    {
        this.parentPopup = parentPopup;
        this.tournament = tournament;
    }
}
