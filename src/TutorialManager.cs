/*
 * Runs the first-play tutorial. Completion is stored in PlayerPrefs and read in Awake. On each
 * game start, an unfinished tutorial locks input and raises spawnTutorialPrefab. TutorialStep
 * triggers call ActivateTutorialStep, which per step sets the input lock, plays a hint clip and
 * text and freezes time. OnPlayerJump, OnPlayerSlide and OnAbilityActivated start time again, and
 * the last step saves completion and returns to the in-game panel after a realtime delay.
 */
using QUALARA;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Profiling;

using System.Collections;

public class TutorialManager : MSingleton<TutorialManager>
{
    public GameObject tutorialArrow;

    private UiManager _uiManager;

    private PanelTutotial _tutorialUI;

    [HideInInspector]
    public bool spawnTutorialPrefab;

    public bool isTutorialDone;

    public GameObject abilityTutoraialButton;
    // ========= MONO ==========

    private TutorialStepType _currentStep = TutorialStepType.None;
    

    public override void Awake()
    {
        // The key reads 0 until StepE writes 1, so a new install or cleared prefs start the
        // tutorial again.
        if (PlayerPrefs.GetInt("isTutorial2Done", 0) == 0)
        {
            isTutorialDone = false;
        }
        else
        {
            isTutorialDone = true;
        }

        abilityTutoraialButton.SetActive(false);

        if (!isTutorialDone)
        {
            tutorialArrow.SetActive(true);
        }

        base.Awake();

        _uiManager = GetComponent<UiManager>();
        _tutorialUI = _uiManager.GetPanel<PanelTutotial>(UiPanelType.Tutorial);
        QuickCall<OnGameStartedMessage>.RegisterListener(OnGameStartedMessage);
    }

    private void OnGameStartedMessage(OnGameStartedMessage o)
    {
        tutorialArrow.SetActive(false);
        if (!MSingleton<TutorialManager>.Instance.isTutorialDone)
        {
            // spawnTutorialPrefab stays true until OnTutorialInitialized clears it. The step is
            // reset so the first trigger is never skipped as a repeat.
            spawnTutorialPrefab = true;
            _currentStep = TutorialStepType.None;

            StateInGame.LockInGameInput(true, true);
            _tutorialUI.SetInfoLabelText(string.Empty, -1);
        }
        else
        {
            // A finished tutorial unlocks input fully for normal play.
            StateInGame.LockInGameInput(false, false);
        }
    }

    private void OnDestroy()
    {
        QuickCall<OnGameStartedMessage>.RemoveListner(OnGameStartedMessage);
    }

    public void ActivateTutorialStep(TutorialStepType type)
    {
        // Hitting the trigger of the active step again does nothing, so time and input are not set
        // a second time.
        if (_currentStep == type)
            return;

        _currentStep = type;

        switch (type)
        {
            case TutorialStepType.StepA:
                StateInGame.LockInGameInput(false, true);
                _tutorialUI.PlayTutorialClip("SwipeUp");
                _tutorialUI.SetInfoLabelText(Language.Get("_TUTORIAL_STEP_01"),-1);
                // Time stays frozen until OnPlayerJump, OnPlayerSlide or OnAbilityActivated sets
                // timeScale back to 1.
                Time.timeScale = 0;
                break;

            case TutorialStepType.StepB:
                // StepB swaps the lock arguments that StepA and StepC use and plays the swipe-down
                // clip.
                StateInGame.LockInGameInput(true, false);
                _tutorialUI.PlayTutorialClip("SwipeDown");
                _tutorialUI.SetInfoLabelText(Language.Get("_TUTORIAL_STEP_02"), -1);
                Time.timeScale = 0;
                break;

            case TutorialStepType.StepC:
                StateInGame.LockInGameInput(false, true);
                _tutorialUI.PlayTutorialClip("SwipeUp");
                _tutorialUI.SetInfoLabelText(Language.Get("_TUTORIAL_STEP_03"),-1);
                Time.timeScale = 0;
                break;
            
            case TutorialStepType.StepD:
                // The listener is added only here and removed in OnAbilityActivated, so it handles
                // one ability use per StepD.
                QuickCall<OnAbilityActivated>.RegisterListener(OnAbilityActivated);
                StateInGame.LockInGameInput(true, true);
                _tutorialUI.PlayTutorialClip("Ability");
                abilityTutoraialButton.SetActive(true);
                _tutorialUI.SetInfoLabelText(Language.Get("_TUTORIAL_STEP_06"), -1);

                abilityTutoraialButton.SetActive(true);
                Time.timeScale = 0;
                break;

            case TutorialStepType.StepE:
                // The coroutine is started by name and waits in real time, so it finishes even
                // while timeScale is 0.
                StartCoroutine("FinishTutorialDelayed");
                
                _tutorialUI.SetInfoLabelText(Language.Get("_TUTORIAL_STEP_04"), 2);
                isTutorialDone = true;

                // Completion is saved here, before the delayed finish runs.
                PlayerPrefs.SetInt("isTutorial2Done", 1);
                break;
            default:
                // None gets here only when another step is current, since a step equal to the
                // current one returns early above. It throws like any other value outside A to E.
                throw new System.ArgumentOutOfRangeException("type", type, null);
        }
        
    }

    private IEnumerator FinishTutorialDelayed()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        StateInGame.LockInGameInput(false, false);

        _uiManager.SwitchPanel(UiPanelType.InGame);
    }

    public void OnPlayerJump()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Applause);
        Time.timeScale = 1;
        // After the move, the lock goes back to the arguments used at the start of a tutorial run
        // until the next step trigger.
        StateInGame.LockInGameInput(true, true);
        _tutorialUI.PlayTutorialClip("none");
        _tutorialUI.SetInfoLabelText(Language.Get("_TUTORIAL_STEP_05"), 1);
    }

    public void OnPlayerSlide()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Applause);
        Time.timeScale = 1;
        StateInGame.LockInGameInput(true, true);
        _tutorialUI.PlayTutorialClip("none");
        _tutorialUI.SetInfoLabelText("YEAH!", 1);
    }

    public void OnAbilityActivated(OnAbilityActivated o)
    {
        abilityTutoraialButton.SetActive(false);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Applause);
        Time.timeScale = 1;
        _tutorialUI.PlayTutorialClip("none");
        QuickCall<OnAbilityActivated>.RemoveListner(OnAbilityActivated);
    }
    
    public void OnTutorialInitialized()
    {
        spawnTutorialPrefab = false;
    }
}
