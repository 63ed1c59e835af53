/*
 * The player state-machine state for active running. Each frame it moves the player right at the
 * current game speed and reports the x position to the registered movement listeners. Each physics
 * step it checks ground contact to follow jumps, falls and landings. Lean Touch swipes become a
 * jump or a slide unless the static IGNORE flags block them; rocket, laser, RoboRex and
 * LockInGameInput set those flags. Obstacle hits either use up the grabber ability or kill the
 * player, and every collided object is consumed. Reload resets the jump, slide and immortality
 * state.
 */
using Lean.Touch;
using PribeNex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateInGame : PlayerFsmState, IProgressionObject
{
    public GameObject[] movementUpdateObjects;

    /// <summary>
    /// These flags are static, so the lock is shared by all instances and lasts across state
    /// changes. Each activate method that sets them has a matching deactivate that clears them.
    /// </summary>
    static bool IGNORE_SWIPE_UP = false;
    static bool IGNORE_SWIPE_DOWN = false;

    PlayerController _playerController;
    Rigidbody2D _rigidbody2D;
    PlayerAnimationController _playerAnimationController;
    PlayerSesionStats _playerSesionStats;

    const float _slideTime = 0.85f;
    const float _jumpForce = 520f;
    const float _jumpCancelForce = 1500f;

    /// <summary>
    /// How far, in world units, the body must drop below the jump apex before the run animation
    /// resumes in mid-air.
    /// </summary>
    const float _fallingInitialDistance = 0.7f;

    bool _isGrounded;
    bool _isFalling;
    /// <summary>
    /// Starts true, so the first landing is handled as a jump ending and not as a ground hit.
    /// </summary>
    bool _isJumping = true;
    bool _isSliding;
    bool _isImmortal;

    /// <summary>
    /// Speed in units per second, used until ApplyProgression or rocket mode replaces it.
    /// </summary>
    float _currentGameSpeed = 9.5f;

    float _lastJumpYPos;
    float _fallingInitialYPosition;

    readonly float _groundRadius = 0.35f;

    E_SfxVoiceType[] _getHitVoices = new E_SfxVoiceType[] { E_SfxVoiceType.GetHit_1, E_SfxVoiceType.GetHit_2, E_SfxVoiceType.GetHit_3 };

    Transform _playerLocalTransform;

    public LayerMask groundLayer;

    readonly List<IPlayerMovementUpdate> _movementUpdateComponents = new List<IPlayerMovementUpdate>();

    public BoxCollider2D[] attackTriggers;

    LeanFinger _swipingFinger;

    private void Awake()
    {
        // Collects every IPlayerMovementUpdate component on the listed objects once, so the
        // per-frame update does no lookups.
        foreach (GameObject o in movementUpdateObjects)
        {
            var comps = o.GetComponents<IPlayerMovementUpdate>();

            if (comps.Length > 0)
            {
                _movementUpdateComponents.AddRange(comps);
            }
        }

        _playerAnimationController = GetComponent<PlayerAnimationController>();
        _playerSesionStats = GameObject.FindGameObjectWithTag("Main").GetComponent<PlayerSesionStats>();
        _playerController = GetComponent<PlayerController>();
        // Physics act on the Player child, while OnUpdateState moves this object's own transform
        // directly.
        _playerLocalTransform = transform.Find("Player");
        _rigidbody2D = _playerLocalTransform.GetComponent<Rigidbody2D>();

        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
    }

    public void UpdateAttackTrigger(bool isEnabled)
    {
        foreach (var trigger in attackTriggers)
        {
            trigger.enabled = isEnabled;
        }
    }

    void Jump()
    {
        // The grounded flag here is the one sampled in the last OnFixedUpdate.
        if (!_isGrounded)
        {
            return;
        }

        // Ending the slide first posts Run to the animator, which OnJumpStart then replaces with
        // Jump.
        StopCoroutine("CancelSlideDelayed");
        CancelSlide();

        _isJumping = true;
        // Setting velocity before adding force makes the jump independent of the previous vertical
        // speed.
        _rigidbody2D.velocity = new Vector2(0, 11f);
        _rigidbody2D.AddForce(Vector2.up * _jumpForce);

        // -1 lies below the -0.858 floor that FixedUpdate enforces, so the first fall check after
        // a jump cannot pass. The real height is recorded at the end of that step.
        _lastJumpYPos = -1f;
        _isFalling = false;

        OnJumpStart();
    }

    void CancelJump()
    {
        _isFalling = false;
        _isJumping = false;

        // A downward velocity followed by a large downward force pulls the player quickly to the
        // ground.
        _rigidbody2D.velocity = new Vector2(0, -5f);
        _rigidbody2D.AddForce(Vector2.up * -_jumpCancelForce);

        OnJumpCanceled();
    }

    void Slide()
    {
        StopCoroutine("CancelSlideDelayed");

        // A slide swipe in mid-jump turns into a dive: the jump is cancelled and the attack
        // triggers stay on until OnHitTheGround turns them off.
        if (_isJumping && !_isGrounded)
        {
            CancelJump();
            UpdateAttackTrigger(true);
        }

        OnSlideStart();
        // Each slide swipe restarts the timer, so a slide ends 0.85 s after the latest swipe.
        StartCoroutine("CancelSlideDelayed");
    }

    void CancelSlide()
    {
        StopCoroutine("CancelSlideDelayed");
        _isSliding = false;
        // Vertical velocity is cleared as well, so a slide that ends while airborne also removes
        // the downward speed from CancelJump.
        _rigidbody2D.velocity = new Vector2(0f, 0f);
        OnSlideDone();
    }

    IEnumerator CancelSlideDelayed()
    {
        yield return new WaitForSeconds(_slideTime);
        CancelSlide();
    }

    public override void OnCollidedWith(BaseInteractiveObject o)
    {
        // An immortal player skips the hit handling, but the object is still consumed below.
        if (o.Type == InteractiveObjectType.Obstacle && !_isImmortal)
        {
            SoundManager.Instance.PlayVoice(_getHitVoices[Random.Range(0, _getHitVoices.Length)], 0f, 1f, true);
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.GetHit);

            // An active grabber absorbs the hit: the ability ends and objects within 15 units are
            // destroyed, so the player is not killed.
            if (_playerSesionStats.IsAbilityActivated(ActiveAbilityType.EquipGrabber))
            {
                _playerSesionStats.DeactivateCurrentAbility();
                FxManager.Instance.OnHeartUsedFx();
                PlayerController.DestroyObjectsInArea(transform.position, 15f);
            }
            else
            {
                // The death is recorded in the stats only when the obstacle lies inside a named
                // dynamic block.
                string blockName = DynamicBlock.GetDynamicBlockNameOfChild(o.transform);

                if (!string.IsNullOrEmpty(blockName))
                {
                    _playerSesionStats.OnPlayerKilled(blockName);
                }

                FxManager.Instance.ShakeCamera(ShakeType.OnKilled);
                // The slide and jump are cancelled before the kill transition so that no slide
                // timer or jump state carries over.
                CancelSlide();
                CancelJump();
                _playerController.OnKilled();
            }
        }

        o.Consume(_playerSesionStats);
    }

    public override void OnEnterState(string fromState)
    {
        // Any finger tracked earlier is dropped, so a swipe must begin with a new finger-down.
        _swipingFinger = null;
    }

    public override void OnExitState(string toState)
    {
        // Leaving the state turns the attack triggers off, even in the middle of a dive.
        UpdateAttackTrigger(false);
    }

    public override void OnPauseState() { }
    public override void OnResumeState() { }

    public override void OnUpdateState()
    {

        var pos = transform.position;
        // Moving toward a point one unit ahead advances by speed * deltaTime, capped at one unit.
        // For example, 9.5 * 0.0167 gives about 0.16 units per frame at 60 fps.
        pos = Vector3.MoveTowards(pos, pos + Vector3.right, _currentGameSpeed * Time.deltaTime);
        transform.position = pos;

        UpdatePlayerMovementComponents(pos.x);
    }

    public override void OnFixedUpdate()
    {
        bool lastIsGround = _isGrounded;
        // The previous value is kept so that the step where the player touches ground can be
        // detected.
        _isGrounded = Physics2D.OverlapCircle(_playerLocalTransform.position, _groundRadius, groundLayer);

        if (_isJumping)
        {
            if (!_isFalling)
            {
                // The height fell since the previous step, so the apex has passed and is stored as
                // the fall start.
                if (_lastJumpYPos > _rigidbody2D.position.y)
                {
                    _isFalling = true;
                    _fallingInitialYPosition = _lastJumpYPos;
                }
            }

            // The comparison uses the previous step's height. For example, an apex of 2.0 and a
            // previous height of 1.25 give 0.75 > 0.7, so the run animation resumes in mid-air.
            if (_isFalling && _fallingInitialYPosition - _lastJumpYPos > _fallingInitialDistance)
            {
                _fallingInitialYPosition = 0;
                _lastJumpYPos = 0;
                OnStartFalling();
            }

            // Grounded now but not on the previous step means the jump has ended.
            if (!lastIsGround && _isGrounded)
            {
                _isJumping = false;
                _isFalling = false;
                OnJumpDone();
            }

            _lastJumpYPos = _rigidbody2D.position.y;
        }
        else if (!lastIsGround && _isGrounded)
        {
            OnHitTheGround();
        }

        // Horizontal velocity is cleared every step, because horizontal motion comes only from
        // moving the transform.
        _rigidbody2D.velocity = new Vector2(0, _rigidbody2D.velocity.y);
    }

    public override void OnFingerDown(LeanFinger finger)
    {
        _swipingFinger = finger;
    }

    public override void OnFingerSet(LeanFinger finger)
    {
        if (finger == _swipingFinger)
        {
            // Cache the swipe threshold for this frame
            var threshold = LeanTouch.Instance.SwipeThreshold;
            var tapThreshold = LeanTouch.Instance.TapThreshold;

            // Screen movement over the last TapThreshold seconds of the finger's snapshots.
            var swipDelta = finger.GetSnapshotScreenDelta(tapThreshold);

            if (swipDelta.magnitude > threshold)
            {
                // Accept the swipe, check the direction
                if (swipDelta.normalized.x > 0.75)
                {
                    Debug.LogError("ATTACK");
                }
                else
                {
                    if (swipDelta.normalized.y > 0)
                    {
                        // Jump
                        if (!IGNORE_SWIPE_UP)
                        {
                            if (!TutorialManager.Instance.isTutorialDone)
                            {
                                TutorialManager.Instance.OnPlayerJump();
                            }

                            Jump();
                        }
                    }
                    else if (swipDelta.normalized.y <= 0)
                    {
                        // Slide
                        if (!IGNORE_SWIPE_DOWN)
                        {
                            if (!TutorialManager.Instance.isTutorialDone)
                            {
                                TutorialManager.Instance.OnPlayerSlide();
                            }

                            Slide();
                        }
                    }
                }

                // Clearing the finger lets each touch trigger at most one action, until it is
                // lifted and put down again.
                _swipingFinger = null;
            }
        }
    }

    public override void OnFingerUp(LeanFinger finger)
    {
        if (finger == _swipingFinger)
        {
            _swipingFinger = null;
        }
    }

    public void TryToActivateAbility()
    {
        _playerSesionStats.ActivateActiveAbility();
    }

    public void ActivateActiveAbilityWithoutQuantityCheck()
    {
        _playerSesionStats.ActivateActiveAbilityWithoutQuantityCheck();
    }

    void UpdatePlayerMovementComponents(float xPos)
    {
        foreach (var c in _movementUpdateComponents)
        {
            c.OnPlayerPositionUpdated(xPos);
        }
    }

    #region player animator methods

    void OnJumpStart()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Swipe);
        _playerAnimationController.OnJump();
    }

    void OnStartFalling()
    {
        _playerAnimationController.OnRun();
    }

    void OnJumpDone()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Land);
        _playerAnimationController.OnRun();
    }

    private void OnJumpCanceled()
    {
        _playerAnimationController.OnSlide();
    }

    void OnHitTheGround()
    {
        if (TapticManager.IsSupported())
        {
            TapticManager.Impact(ImpactFeedback.Light);
        }

        UpdateAttackTrigger(false);

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);

        // Every Destructible within 3 units of the landing point is consumed.
        Collider2D[] collision = Physics2D.OverlapCircleAll(_playerLocalTransform.position, 3f);
        foreach (Collider2D c in collision)
        {
            if (c.tag == "Interactive")
            {
                Destructible destructible = c.GetComponent<Destructible>();
                if (destructible != null)
                {
                    destructible.Consume(_playerSesionStats);
                }
            }
        }
        FxManager.Instance.ShakeCamera(ShakeType.OnHitGround);
        FxManager.Instance.OnPlayerHitGroundFx();
    }

    void OnSlideStart()
    {
        // The swipe sound plays only when a slide begins, not when further swipes extend it.
        if (!_isSliding)
        {
            SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Swipe);
        }

        _isSliding = true;
        _playerAnimationController.OnSlide();
    }

    void OnSlideDone()
    {
        _playerAnimationController.OnRun();
    }

    #endregion

    void OnReloadGame(ReloadGameMessage obj)
    {
        // Reload clears the movement state, and the downward velocity left by CancelJump is then
        // reset to zero.
        UpdateAttackTrigger(false);

        CancelSlide();
        CancelJump();

        _rigidbody2D.velocity = Vector2.zero;

        _isImmortal = false;
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
    }

    public void ApplyProgression(float progression, int currentTime)
    {
        // gameSpeed holds the range, with x as the start and y as the end. For example, 8 and 14
        // at a progression of 0.25 give 8 + 0.25 * 6 = 9.5.
        var speed = GameData.Instance.currentBalance.gameSpeed;

        var speedOffset = speed.y - speed.x;
        _currentGameSpeed = speed.x + progression * speedOffset;
    }

    public void ActivateRocket()
    {
        // With simulation off there is no gravity or ground contact. Input stays locked and hits
        // are ignored until DeactivateRocket.
        _rigidbody2D.simulated = false;
        IGNORE_SWIPE_DOWN = true;
        IGNORE_SWIPE_UP = true;
        _isImmortal = true;
        _currentGameSpeed = GameData.Instance.currentBalance.rocketModeGameSpeed;
    }

    /// <summary>
    /// All three deactivate methods follow the same pattern: unlock both swipes, clear objects
    /// within 40 units, then end immortality.
    /// </summary>
    public void DeactivateRocket()
    {
        _rigidbody2D.simulated = true;
        IGNORE_SWIPE_DOWN = false;
        IGNORE_SWIPE_UP = false;
        PlayerController.DestroyObjectsInArea(transform.position, 40f);
        _isImmortal = false;
    }

    public void ActivateLaser()
    {
        IGNORE_SWIPE_DOWN = true;
        IGNORE_SWIPE_UP = true;
        _isImmortal = true;
    }

    public void DeactivateLaser()
    {
        IGNORE_SWIPE_DOWN = false;
        IGNORE_SWIPE_UP = false;
        PlayerController.DestroyObjectsInArea(transform.position, 40f);
        _isImmortal = false;
    }

    public void OnRoboRexActivated()
    {
        IGNORE_SWIPE_DOWN = true;
        IGNORE_SWIPE_UP = true;
        _isImmortal = true;
    }

    public void OnRoboRexDeactivated()
    {
        IGNORE_SWIPE_DOWN = false;
        IGNORE_SWIPE_UP = false;
        PlayerController.DestroyObjectsInArea(transform.position, 40f);
        _isImmortal = false;
    }

    /// <summary>
    /// Sets both flags directly. A later activate or deactivate of rocket, laser or RoboRex
    /// overwrites what is set here.
    /// </summary>
    public static void LockInGameInput(bool jump, bool slide)
    {
        IGNORE_SWIPE_DOWN = slide;
        IGNORE_SWIPE_UP = jump;
    }

    private void FixedUpdate()
    {
        // This runs as Unity's FixedUpdate and not through OnFixedUpdate, so the floor holds while
        // the component is enabled in any state. Jump's -1 marker relies on this floor.
        if (_rigidbody2D.position.y < -0.858f)
        {
            _rigidbody2D.position = new Vector2(_rigidbody2D.position.x, -0.0449f);
            _rigidbody2D.velocity = Vector2.zero;
        }
    }
}
