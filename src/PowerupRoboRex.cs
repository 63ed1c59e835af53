/*
 * Runs the RoboRex rage-mode powerup. Activate hides the player body, shows the robot, pauses
 * progression and switches state and effects; Deactivate reverses each of these steps. Touch
 * callbacks are subscribed only while the powerup is active: they are added in Activate and
 * removed in Deactivate and OnDestroy. A vertical swipe fires the robot animator's up or down
 * trigger and plays the matching particle effect. Unlike the laser and rocket powerups, no slot
 * index is kept.
 */
using Lean.Touch;
using UnityEngine;

public class PowerupRoboRex : BaseRageModePowerup
{
    LeanFinger _swipingFinger;

    public GameObject roboObject;
    public PlayerAnimationController animationController;
    GameProgression _progressionManager;
    public StateInGame inGameFsmState;

    public Animator roboAnimator;
    public ParticleSystem fx_down, fx_up;

    public override RageModePowerupType Type
    {
        get
        {
            return RageModePowerupType.RoboRex;
        }
    }

    private void Awake()
    {
        _progressionManager = GameObject.FindGameObjectWithTag("Main").GetComponent<GameProgression>();
    }

    public override void Activate()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.RocketLoop);
        // Clearing both triggers drops any move left queued from an earlier activation, so each
        // activation starts with no pending up or down move.
        roboAnimator.ResetTrigger("up");
        roboAnimator.ResetTrigger("down");
        animationController.ShowHidePlayerBody(false);
        roboObject.SetActive(true);
        _progressionManager.PauseProgression();
        inGameFsmState.OnRoboRexActivated();
        FxManager.Instance.OnRoboRexActivated();
        base.Activate();

        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerSet += OnFingerSet;
        LeanTouch.OnFingerUp += OnFingerUp;

    }

    public override void Deactivate()
    {
        SoundManager.Instance.PauseSingleFx(E_SFX_Single.RocketLoop);
        animationController.ShowHidePlayerBody(true);
        roboObject.SetActive(false);
        _progressionManager.ResumeProgression();
        inGameFsmState.OnRoboRexDeactivated();
        FxManager.Instance.OnRoboRexDeactivated();
        base.Deactivate();

        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerSet;
        LeanTouch.OnFingerUp -= OnFingerUp;

    }

    private void OnDestroy()
    {
        // Repeats the removal done in Deactivate, so the static LeanTouch events hold no reference
        // if the object is destroyed while active. Removing a handler that is not attached does
        // nothing.
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerSet;
        LeanTouch.OnFingerUp -= OnFingerUp;
    }

    void OnSwipeUp()
    {
        roboAnimator.SetTrigger("up");
        fx_up.Play();
    }

    void OnSwipeDown()
    {
        roboAnimator.SetTrigger("down");
        fx_down.Play();
    }

    public void OnFingerDown(LeanFinger finger)
    {
        // No enabled check is needed here, because these handlers are attached only while the
        // powerup is active.
        if (GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        _swipingFinger = finger;
    }

    public void OnFingerSet(LeanFinger finger)
    {
        if (GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        if (finger == _swipingFinger)
        {
            // Get the fingers total swipe
            var swipeThreshold = LeanTouch.Instance.SwipeThreshold;
            var tapThreshold = LeanTouch.Instance.TapThreshold;
            // Screen movement over the recent window set by TapThreshold; a swipe needs more
            // movement than SwipeThreshold.
            var swipeScaledDelta = finger.GetSnapshotScreenDelta(tapThreshold);

            // Check the delta distance
            if (swipeScaledDelta.magnitude > swipeThreshold)
            {
                // Up?
                if (swipeScaledDelta.normalized.y > 0.0f)
                {
                    // A positive vertical part means up, while zero or negative means down. The
                    // finger is then dropped, so one press fires at most one trigger.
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
        if (GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        if (finger == _swipingFinger)
        {
            _swipingFinger = null;
        }
    }
}
