/*
 * Runs the rocket rage-mode powerup. While it is enabled, the player body glides toward one of
 * rocketPositionSlots chosen by vertical swipes. The slot index is passed to the animation
 * controller as a PlayerStatus to set the collision triggers. Activate and Deactivate toggle
 * sound, effects, in-game state, progression and the rocket animation, and Deactivate returns the
 * collision triggers to PlayerStatus.Run. Touch callbacks stay subscribed from Awake until
 * OnDestroy and are gated by _isEnabled.
 */
using Lean.Touch;
using UnityEngine;

public class PowerupRocket : BaseRageModePowerup
{
    LeanFinger _swipingFinger;
    bool _isEnabled;

    public Transform playerBody;
    GameProgression _progressionManager;
    public PlayerAnimationController animationController;
    public StateInGame inGameFsmState;

    public Transform[] rocketPositionSlots;
    int _currentSlotId;

    public override RageModePowerupType Type
    {
        get
        {
            return RageModePowerupType.Rocket;
        }
    }

    void Awake()
    {
        _progressionManager = GameObject.FindGameObjectWithTag("Main").GetComponent<GameProgression>();

        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerSet += OnFingerSet;
        LeanTouch.OnFingerUp += OnFingerUp;
    }

    public override void Activate()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.RocketLoop);
        // Starts at slot 1, so rocketPositionSlots needs at least two entries for Update's lookup.
        _currentSlotId = 1;
        FxManager.Instance.OnRocketActivated();
        inGameFsmState.ActivateRocket();
        _progressionManager.PauseProgression();
        animationController.PlayRocketAnimation();
        _isEnabled = true;
        base.Activate();
    }

    public override void Deactivate()
    {
        SoundManager.Instance.PauseSingleFx(E_SFX_Single.RocketLoop);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
        FxManager.Instance.OnRocketDeactivated();
        inGameFsmState.DeactivateRocket();
        _progressionManager.ResumeProgression();
        animationController.StopRocketAnimation();
        _currentSlotId = 1;
        _isEnabled = false;
        base.Deactivate();
        // Runs after base.Deactivate, so the collision triggers end in the Run setup whatever slot
        // was chosen last.
        animationController.SetRocketCollisionTriggers(PlayerStatus.Run);
    }

    void OnSwipeUp()
    {
        _currentSlotId++;
        _currentSlotId = Mathf.Clamp(_currentSlotId, 0, rocketPositionSlots.Length - 1);
        // Casts the index directly to PlayerStatus, so slot i must correspond to the PlayerStatus
        // whose value is i.
        animationController.SetRocketCollisionTriggers((PlayerStatus)_currentSlotId);
    }

    void OnSwipeDown()
    {
        _currentSlotId--;
        // Clamped at 0: from slot 0, a swipe down gives -1, which clamps back to 0.
        _currentSlotId = Mathf.Clamp(_currentSlotId, 0, rocketPositionSlots.Length - 1);
        animationController.SetRocketCollisionTriggers((PlayerStatus)_currentSlotId);
    }

    // Update is called once per frame
    void Update()
    {
        if(!_isEnabled || GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        // Each frame moves 15 * deltaTime of the remaining distance, about a quarter at 60 fps.
        // Lerp clamps t at 1, so on frames longer than 1/15 second the body snaps straight to the
        // slot.
        playerBody.position = Vector3.Lerp(playerBody.position, rocketPositionSlots[_currentSlotId].position, 15 * Time.deltaTime);
    }

    public void OnFingerDown(LeanFinger finger)
    {
        if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        _swipingFinger = finger;
    }

    public void OnFingerSet(LeanFinger finger)
    {
        if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        if (finger == _swipingFinger)
        {
            // Get the fingers total swipe
            var swipeThreshold = LeanTouch.Instance.SwipeThreshold;
            var tapThreshold = LeanTouch.Instance.TapThreshold;
            // Movement over the recent window set by TapThreshold, tested against SwipeThreshold.
            var swipeScaledDelta = finger.GetSnapshotScreenDelta(tapThreshold);

            // Check the delta distance
            if (swipeScaledDelta.magnitude > swipeThreshold)
            {
                // Up?
                if (swipeScaledDelta.normalized.y > 0.0f)
                {
                    // A positive vertical part means up and anything else means down. The finger
                    // is then cleared, so each press moves at most one slot.
                    OnSwipeUp();
                }
                else
                {
                    OnSwipeDown();
                }

                // Avoid diagonal swipes
                _swipingFinger = null;
            }
        }
    }

    public void OnFingerUp(LeanFinger finger)
    {
        if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        if (finger == _swipingFinger)
        {
            _swipingFinger = null;
        }
    }

    private void OnDestroy()
    {
        // LeanTouch's events are static, so the handlers must be removed before this component is
        // destroyed.
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerSet;
        LeanTouch.OnFingerUp -= OnFingerUp;
    }
}
