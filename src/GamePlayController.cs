/*
 * Coordinates the run's lifecycle: start, death with a revive offer, revive or game over, restart,
 * pause and resume, return to scene 0, and quit. Time.timeScale freezes play: it is set to 0 on
 * death and pause, and back to 1 on revive, resume and restart. The static IS_GAME_PAUSED flag
 * tracks the pause state. UiManager, PlayerSesionStats and GameProgression are fetched from this
 * same object, and PlayerController from the object tagged PlayerContainer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlayController : MSingleton<GamePlayController>
{
    public static bool IS_GAME_PAUSED = false;

    private UiManager _uiManager;
    private PlayerController _playerController;
    private PlayerSesionStats _playerSesionStats;
    private GameProgression _gameProgression;

    public override void Awake()
    {
        base.Awake();

        _uiManager = GetComponent<UiManager>();
        _playerSesionStats = GetComponent<PlayerSesionStats>();
        _gameProgression = GetComponent<GameProgression>();
        // Requires an object tagged PlayerContainer that has a PlayerController; otherwise Awake
        // throws.
        _playerController = GameObject.FindGameObjectWithTag("PlayerContainer").GetComponent<PlayerController>();
    }

    private void Start()
    {
        SoundManager.Instance.PlayMusic(MusicClipType.Intro);
    }

    public void StartGame()
    {
        _gameProgression.StartGameProgression();
        _playerController.StartRun();
        _uiManager.SwitchPanel(MSingleton<TutorialManager>.Instance.isTutorialDone ? UiPanelType.InGame : UiPanelType.Tutorial);
        QuickCall<OnGameStartedMessage>.Invoke(new OnGameStartedMessage());
    }

    public void OnPlayerKilled()
    {
        Time.timeScale = 0;
        // The popup gets the cost before it is raised, so the first death offers the starting cost
        // and later deaths offer the increased cost.
        RevivePopupData popupData = new RevivePopupData(_playerSesionStats.GetCurrentReviveCost(), RevivePlayer, CancelReviveAndShowResult);
        _playerSesionStats.IncreaseReviveCost();
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.Revive, popupData);
    }

    public void RevivePlayer()
    {
        _playerController.RevivePlayer();
        _uiManager.SwitchPanel(UiPanelType.InGame);
        Time.timeScale = 1.0f;
    }

    public void CancelReviveAndShowResult()
    {
        // Time.timeScale stays at 0 here until a revive, resume or restart sets it back to 1.
        _playerController.GameOver();
        _uiManager.SwitchPanel(UiPanelType.GameOver);
    }

    public void RestartGame()
    {
        MSingleton<GameData>.Instance.numberOfPlayedGamesInSesion++;
        IS_GAME_PAUSED = false;
        Time.timeScale = 1.0f;
        // The reset is broadcast as a message, and listeners such as GameProgression,
        // EnviroManager and LabController reset themselves.
        QuickCall<ReloadGameMessage>.Invoke(new ReloadGameMessage());
    }

    public void PauseGame()
    {
        IS_GAME_PAUSED = true;
        _playerController.Pause();
        MSingleton<PopupManager>.Instance.CreatePopup(PopupType.Pause, new PausePopupData());
        Time.timeScale = 0.0f;
    }

    public void ResumeGame()
    {
        IS_GAME_PAUSED = false;
        _playerController.Resume();
        _uiManager.SwitchPanel(UiPanelType.InGame);
        Time.timeScale = 1.0f;
    }

    public void SetNewBalance(GameBalanceScriptable balance)
    {
        MSingleton<GameData>.Instance.currentBalance = balance;
    }

    public void LoadInitScene()
    {
        MSingleton<GameData>.Instance.ResetCurrentData();
        SceneManager.LoadScene(0);
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    public SesionResultData GetAndSaveSesionResult()
    {
        return _playerSesionStats.OnGameOver();
    }
}
