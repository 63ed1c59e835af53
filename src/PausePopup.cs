/*
 * Pause menu with two exits. Going to the menu restarts the game and hides the popup. Resuming
 * swaps the body for a countdown and resumes play when it ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PausePopup : BasePopup
{
    public GameObject counterObject;
    public GameObject popupBody;
    public Text counterLabel;
    private int _countFrom = 3;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show<T>(data, popupManager);
    }

    public void OnResumeBtnClicked()
    {
        StartResumeCounter();
    }

    public void OnButtonGoToMenuClicked()
    {
        MSingleton<GamePlayController>.Instance.RestartGame();
        Hide();
    }

    private void StartResumeCounter()
    {
        popupBody.SetActive(false);
        counterObject.SetActive(true);
        counterLabel.text = _countFrom.ToString();
        StartCoroutine("Counter");
    }

    private IEnumerator Counter()
    {
        // Counts from _countFrom down to 0 inclusive, one real-time second per number, so the
        // default of 3 shows 3, 2, 1, 0 over four seconds. WaitForSecondsRealtime keeps running
        // when Time.timeScale is 0.
        for(int i = _countFrom; i > -1; i--)
        {
            counterLabel.text = i.ToString();
            yield return new WaitForSecondsRealtime(1);
        }

        OnHided();
        MSingleton<GamePlayController>.Instance.ResumeGame();
    }
}

public class PausePopupData
{
    public PausePopupData()
    {
    }
}
