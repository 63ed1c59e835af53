/*
 * Drives the laser rage-mode powerup. Activate shows the laser and goggle objects, starts sound
 * and effects, switches the in-game state and pauses progression; Deactivate reverses these steps
 * and resets gravity. While the powerup is enabled, vertical swipes move an index along
 * lookAtSlots and Update turns the laser toward that slot. Touch callbacks are subscribed from
 * Awake until OnDestroy, so _isEnabled gates them. The goggle object comes from the avatar
 * announced by OnNewSkinCreated, so an avatar must be announced before Activate.
 */
using UnityEngine;
using Lean.Touch;

public class PowerupLaser : BaseRageModePowerup
{
    LeanFinger _swipingFinger;
    /// <summary>
    /// True only between Activate and Deactivate; Update and all finger callbacks return early
    /// while it is false.
    /// </summary>
    bool _isEnabled;

    public Transform laserObject;
    public GameObject laserGoogle;
    GameProgression _progressionManager;

    public Transform[] lookAtSlots;
    int _currentSlotId;
    public PlayerAnimationController animationController;
    public StateInGame inGameFsmState;

    public override RageModePowerupType Type
    {
        get
        {
            return RageModePowerupType.Laser;
        }
    }

    void Awake()
    {
        QuickCall<OnNewSkinCreated>.RegisterListener(OnNewAvatarCreated);
        _progressionManager = GameObject.FindGameObjectWithTag("Main").GetComponent<GameProgression>();

        LeanTouch.OnFingerDown += OnFingerDown;
        LeanTouch.OnFingerSet += OnFingerSet;
        LeanTouch.OnFingerUp += OnFingerUp;
    }

    void OnNewAvatarCreated (OnNewSkinCreated o)
    {
        laserGoogle = o.referenceHolder.laserGoogle;
    }

    public override void Activate()
    {
        laserGoogle.SetActive(true);
        // Aiming starts at the second slot, so lookAtSlots needs at least two entries for Update's
        // lookup.
        _currentSlotId = 1;
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.RocketLoop);
        FxManager.Instance.OnRocketActivated();
        inGameFsmState.ActivateLaser();
        _progressionManager.PauseProgression();
        animationController.PlayLaserAnimation();
        _isEnabled = true;
        laserObject.gameObject.SetActive(true);
        base.Activate();
    }

    public override void Deactivate()
    {
        laserGoogle.SetActive(false);
        _currentSlotId = 1;
        SoundManager.Instance.PauseSingleFx(E_SFX_Single.RocketLoop);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
        Physics2D.gravity = new Vector2(0, ConstData.DEFAULT_GRAVITY);
        FxManager.Instance.OnRocketDeactivated();
        inGameFsmState.DeactivateLaser();
        _progressionManager.ResumeProgression();
        animationController.StopLaserAnimation();
        _isEnabled = false;
        laserObject.gameObject.SetActive(false);
        base.Deactivate();
    }

    void OnSwipeUp()
    {
        _currentSlotId++;
        // Clamping keeps the index inside lookAtSlots. With three slots, a swipe up from 1 gives
        // 2, and a further swipe up stays at 2.
        _currentSlotId = Mathf.Clamp(_currentSlotId, 0, lookAtSlots.Length - 1);
    }

    void OnSwipeDown()
    {
        _currentSlotId--;
        _currentSlotId = Mathf.Clamp(_currentSlotId, 0, lookAtSlots.Length - 1);
    }

    // Update is called once per frame
    void Update()
    {
        if(!_isEnabled || GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        // LookRotation points the laser's forward axis at the slot. Slerp then covers 15 *
        // deltaTime of the remaining angle each frame, about a quarter at 60 fps, and t is clamped
        // to 1 on long frames.
        var q = Quaternion.LookRotation(lookAtSlots[_currentSlotId].position - laserObject.position);

        laserObject.rotation = Quaternion.Slerp(laserObject.rotation, q, 15*Time.deltaTime);
    }

    public void OnFingerDown(LeanFinger finger)
    {
        if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
        {
            return;
        }

        // Only the most recently pressed finger can produce a swipe; a later touch replaces it.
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
            // Screen movement of the finger over the recent window given by TapThreshold, compared
            // below with SwipeThreshold.
            var swipeScaledDelta = finger.GetSnapshotScreenDelta(tapThreshold);

            // Check the delta distance
            if (swipeScaledDelta.magnitude > swipeThreshold)
            {
                // Up?
                if (swipeScaledDelta.normalized.y > 0.0f)
                {
                    // Any positive vertical part counts as up. Zero or negative, including a
                    // purely horizontal swipe, counts as down. Either way the finger is then
                    // dropped, so one press moves at most one slot.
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
        // LeanTouch's events are static, so without this they would keep calling the destroyed
        // component.
        LeanTouch.OnFingerDown -= OnFingerDown;
        LeanTouch.OnFingerSet -= OnFingerSet;
        LeanTouch.OnFingerUp -= OnFingerUp;
        QuickCall<OnNewSkinCreated>.RemoveListner(OnNewAvatarCreated);
    }
}
