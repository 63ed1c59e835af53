/*
 * Announces the last tournament winner. On showing it plays sounds, shows a loading indicator,
 * asks the backend to refresh the stored winner and reveals the close button after two seconds.
 * When the refresh returns, it shows the winner's name, an animated score count and the profile
 * picture, or closes if no winner is stored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TournamentWinnerPopup : BasePopup
{
    public GameObject tapToCloseButton;
    public Text winnerNameLabel;
    public Text winnerScoreLabel;
    public RawImage winnerAwatar;
    public GameObject loadingIndicator;
    public GameObject winerDetails;
    
    public override void OnShowed()
    {
        base.OnShowed();
        
        loadingIndicator.SetActive(true);
        MSingleton<BackendController>.Instance.UpdateLastTournamentWiner(OnLastWinnerUpdated);
        // Invoked by method name, so renaming ShowCloseButton would stop the button from appearing
        // without any compile error.
        Invoke("ShowCloseButton", 2);
        
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Applause);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
    }

    private void ShowCloseButton()
    {
        tapToCloseButton.SetActive(true);
    }

    private void OnLastWinnerUpdated()
    {
        // The callback carries no data; the winner is read from GameData.
        LeaderboardEntry winner = MSingleton<GameData>.Instance.lastTournamentWinner;
        if (winner == null)
        {
            Debug.LogError("Winner Doesnt exist");
            Hide();
            return;
        }
        winnerNameLabel.text = winner.userName;

        StartCoroutine(AnimateCounter(winnerScoreLabel, 0, winner._SCORE));

        MSingleton<GameData>.Instance.pictureData.GetProfilePicture(winner.externalIds != null ? winner.externalIds.FB : null, OnPictureDownloaded);
        loadingIndicator.SetActive(false);
        winerDetails.SetActive(true);
    }

    /// <summary>
    /// Counts linearly over two real-time seconds, so 0 to 500 shows 250 after one second. The last
    /// frame may stop short, so the exact target is set afterwards before the loop sound stops and
    /// the voice plays.
    /// </summary>
    static IEnumerator AnimateCounter(Text text, int from, int to)
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.CounterLoop);
        float startTime = Time.realtimeSinceStartup;
        int overTime = 2;
        while (Time.realtimeSinceStartup < startTime + overTime)
        {
            text.text = ((int) Mathf.Lerp(from, to, (Time.realtimeSinceStartup - startTime) / overTime)).ToString();
            yield return null;
        }
        text.text = to.ToString();
        SoundManager.Instance.PauseSingleFx(E_SFX_Single.CounterLoop);
        SoundManager.Instance.PlayVoice(E_SfxVoiceType.HighScore_4, 0f, 1f, true);
    }

    private void OnPictureDownloaded(string userId, Texture2D texture)
    {
        winnerAwatar.texture = texture;
    }

    public void OnButtonHide()
    {
        // Stops the counter loop sound in case the popup closes mid-animation.
        SoundManager.Instance.PauseSingleFx(E_SFX_Single.CounterLoop);
        Hide();
    }
}


public class TournamentWinnerPopupData
{
    
}
