/*
 * Shows the game-over panel. Show fetches and saves the session result, then opens mystery-box
 * popups one at a time; each popup's callback re-enters the check, and the panel itself appears
 * only once none remain. Making the panel visible sends the result to the backend, whose reply
 * updates the currencies and, in Facebook sessions, downloads a friend leaderboard into
 * instantiated rows. After the show transition, a coroutine counts the score and coins up in real
 * time and then reveals the close button. Hiding resets the labels and destroys the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class PanelGameOver : MView<UiPanelType>
{
    public GameObject closeBtn;
    public Text scoreLabel;
    public Text coinLabel;
    public UiResultScreenFriend socialFriendPrefab;
    public Transform friendListContainer;

    /// <summary>
    /// The rows created for the leaderboard are tracked here so OnHided can destroy exactly those
    /// rows.
    /// </summary>
    private readonly List<UiResultScreenFriend> _friendListPrefabs = new List<UiResultScreenFriend>();

    private SesionResultData _currentResult;
    public GameObject bestScoreObject;

    //SFXS
    public E_SfxVoiceType[] highScoreVoices;

    //FACEBOOK
    public GameObject socialPanel;

    public GameObject guestPanel;

    public override UiPanelType Type
    {
        get { return UiPanelType.GameOver; }
    }

    public override void Show()
    {
        // The result is fetched once per Show, and CheckCollectedMysteyboxes decrements its box
        // counter in place on this object.
        _currentResult = GamePlayController.Instance.GetAndSaveSesionResult();

        CheckCollectedMysteyboxes();
    }

    public void OnButtonBackToMenu()
    {
        GamePlayController.Instance.RestartGame();
        // Stopping by name matches because OnShowed started this coroutine with the same string
        // overload.
        StopCoroutine("AnimateResultScreen");
    }

    public void OnButtonConnect()
    {
        PopupManager.Instance.CreatePopup(PopupType.FbLoginBonusPopup, new FbLoginBonusPopupData());
    }

    private void CheckCollectedMysteyboxes()
    {
        // Example: with 2 boxes, the first call opens a popup and sets the count to 1. Closing
        // that popup calls back here, which opens the second and sets 0, and the next callback
        // falls through to showing the panel.
        if (_currentResult.mysteryBoxesToClaim > 0)
        {
            PopupManager.Instance.CreatePopup(PopupType.MysteryBox,
                new MysteryBoxPopupData(CheckCollectedMysteyboxes));
            _currentResult.mysteryBoxesToClaim--;
        }
        else
        {
            base.Show();
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitUI, 0.1f);

            scoreLabel.text = _currentResult.scoreInGame.ToString();

            // Sends the coin amount and the total score with 0 as the second argument. The reply
            // is handled in OnGameSessionResultSaved.
            BackendController.Instance.OnGameOverRequest(
                _currentResult.coinsAmount.Value, 0, _currentResult.scoreTotal.Value, OnGameSessionResultSaved);
            // The banner appears only when this session's total equals the stored top score.
            // Random.Range with ints excludes its maximum, so the voice index always falls between
            // 0 and Length - 1.
            if (_currentResult.scoreTotal.Value == GameData.Instance.TopScore)
            {
                bestScoreObject.SetActive(true);
                SoundManager.Instance.PlayVoice(highScoreVoices[Random.Range(0, highScoreVoices.Length)], 0f, 1f, true);
            }
            else
                bestScoreObject.SetActive(false);

            //FACEBOOK
            socialPanel.SetActive(GameData.IS_CONNECTED_TO_FACBOOK);
            guestPanel.SetActive(!GameData.IS_CONNECTED_TO_FACBOOK);
        }
    }

    private void OnGameSessionResultSaved(OnGameOverResponse response)
    {
        if (response.success)
        {
            var currencies = new Dictionary<string, int>();
            currencies.Add("_COINS", response.CurrentCoins);
            currencies.Add("_TOKENS", response.CurrentTokens);
            GameData.Instance.SetCurrencies(currencies);

            if (GameData.IS_CONNECTED_TO_FACBOOK)
                BackendController.Instance.GetFriendLeaderBoard(OnFrienseaderboardDownloaded);
        }
    }

    private void OnFrienseaderboardDownloaded(GetLeaderBoardDataResponse data)
    {
        // The leaderboard reply can arrive after the panel is hidden. Skipping it then keeps rows
        // from being added after OnHided's cleanup.
        if (!gameObject.activeSelf || !data.success)
        {
            return;
        }

        foreach (var leaderboardEntry in data.leaderboard)
        {
            var prefab = Instantiate(socialFriendPrefab, friendListContainer);
            _friendListPrefabs.Add(prefab);
            // Each row compares the friend's score against this session's total score.
            prefab.Init(leaderboardEntry, _currentResult.scoreTotal.Value);
        }
    }


    public void OnButtonInviteFriends()
    {
        FacebookHelper.Instance.OpenFBInviteFriendsPopup();
    }

    public override void OnShowed()
    {
        base.OnShowed();
        StartCoroutine("AnimateResultScreen");
    }

    public override void OnHided()
    {
        // Labels and the close button go back to their starting state, so the next display
        // animates from zero.
        scoreLabel.text = "0";
        coinLabel.text = "0";
        closeBtn.SetActive(false);

        foreach (var uiResultScreenFriend in _friendListPrefabs)
        {
            Destroy(uiResultScreenFriend.gameObject);
        }

        _friendListPrefabs.Clear();


        base.OnHided();
    }

    private IEnumerator AnimateResultScreen()
    {
        // Real-time waits keep the animation running even when the time scale is 0.
        yield return new WaitForSecondsRealtime(0.9f);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.CounterLoop);
        // The score counter runs in parallel while the coin counter is awaited. Both last
        // UI_SCORE_ANIMATION_TIME, so they finish together before the loop sound is paused.
        StartCoroutine(AnimateCounter(scoreLabel, _currentResult.scoreInGame.Value, _currentResult.scoreTotal.Value));

        yield return StartCoroutine(AnimateCounter(coinLabel, 0, _currentResult.coinsAmount.Value));
        SoundManager.Instance.PauseSingleFx(E_SFX_Single.CounterLoop);

        closeBtn.SetActive(true);
    }

    /// <summary>
    /// Interpolates linearly on unscaled time. Example: going from 0 to 500 over 2 s shows 125 at
    /// 0.5 s. The loop exits before the fraction reaches 1, so the final assignment writes the
    /// exact target.
    /// </summary>
    private static IEnumerator AnimateCounter(Text text, int from, int to)
    {
        float startTime = Time.realtimeSinceStartup;
        float overTime = ConstData.UI_SCORE_ANIMATION_TIME;
        while (Time.realtimeSinceStartup < startTime + overTime)
        {
            text.text = ((int) Mathf.Lerp(from, to, (Time.realtimeSinceStartup - startTime) / overTime)).ToString();
            yield return null;
        }

        text.text = to.ToString();
    }
}
