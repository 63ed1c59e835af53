/*
 * Red rage mode moves the player body toward one of several position slots. Vertical swipes step
 * the slot up or down and update the animation controller's rocket collision triggers to match.
 * Activate starts the rocket sounds and effects, puts the in-game state into rocket mode, pauses
 * progression and plays the rocket animation before the base class schedules deactivation.
 * Deactivate undoes these steps, broadcasts the end event and runs the base callback, then resets
 * collision triggers to running. Touch handlers live from wake to destroy and do nothing while the
 * mode is disabled or the game is paused.
 */
using UnityEngine;

public class PowerupRed : TimeBasedPowerup
{
	private Lean.Touch.LeanFinger _swipingFinger;
	private bool _isEnabled;

	public Transform playerBody;
	public Transform[] rocketPositionSlots;
	private GameProgression _progressionManager;
	/// <summary>
	/// Slot index, set to 1 on activate and deactivate; it is also cast to PlayerStatus, so slot
	/// order has to line up with that enum's values.
	/// </summary>
	private int _currentSlotId;

	public PlayerAnimationController animationController;
	public StateInGame inGameFsmState;

	public override TimeBasedPowerupType Type
	{
		get { return TimeBasedPowerupType.RageModeRed; }
	}

	#region Behaviours Methods

	void Awake()
	{
		_progressionManager = GameObject.FindGameObjectWithTag("Main").GetComponent<GameProgression>();

		Lean.Touch.LeanTouch.OnFingerDown += OnFingerDown;
		Lean.Touch.LeanTouch.OnFingerSet += OnFingerSet;
		Lean.Touch.LeanTouch.OnFingerUp += OnFingerUp;
	}

	#endregion

	#region Powerup functions

	public override void Activate(int durationTime, System.Action<TimeBasedPowerup> onDone)
	{
		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.RocketLoop);
		_currentSlotId = 1;
		FxManager.Instance.OnRocketActivated();
		inGameFsmState.ActivateRocket();
		_progressionManager.PauseProgression();
		animationController.PlayRocketAnimation();
		_isEnabled = true;

		QuickCall<OnRageModeActivated>.Invoke(new OnRageModeActivated(RageModeCollectableType.RageRed, durationTime));
		base.Activate(durationTime, onDone);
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

		QuickCall<OnRageModeDeactivated>.Invoke(new OnRageModeDeactivated(RageModeCollectableType.RageRed));
		base.Deactivate();
		animationController.SetRocketCollisionTriggers(PlayerStatus.Run);
	}

	private void OnSwipeUp()
	{
		_currentSlotId++;
		_currentSlotId = Mathf.Clamp(_currentSlotId, 0, rocketPositionSlots.Length - 1);
		// The clamped index doubles as the player status, so moving from slot 1 to slot 2 passes
		// (PlayerStatus)2 to the collision triggers.
		animationController.SetRocketCollisionTriggers((PlayerStatus)_currentSlotId);
	}

	private void OnSwipeDown()
	{
		_currentSlotId--;
		_currentSlotId = Mathf.Clamp(_currentSlotId, 0, rocketPositionSlots.Length - 1);
		animationController.SetRocketCollisionTriggers((PlayerStatus)_currentSlotId);
	}

	void Update()
	{
		if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
			return;

		// Moves the body 15 times deltaTime of the remaining distance each frame, about a quarter
		// at 60 fps, so it eases into the slot rather than snapping.
		playerBody.position = Vector3.Lerp(playerBody.position, rocketPositionSlots[_currentSlotId].position, 15f * Time.deltaTime);
	}

	#endregion

	#region input

	public void OnFingerDown(Lean.Touch.LeanFinger finger)
	{
		if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
			return;

		_swipingFinger = finger;
	}

	public void OnFingerSet(Lean.Touch.LeanFinger finger)
	{
		if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
			return;

		// A drag counts once: past the swipe threshold its vertical sign picks the step, and the
		// finger is dropped until a new press.
		if (finger == _swipingFinger)
		{
			float threshold = Lean.Touch.LeanTouch.Instance.SwipeThreshold;
			float tapThreshold = Lean.Touch.LeanTouch.Instance.TapThreshold;
			Vector2 direction = finger.GetSnapshotScreenDelta(tapThreshold);

			if (direction.magnitude > threshold)
			{
				if (direction.normalized.y > 0)
					OnSwipeUp();
				else
					OnSwipeDown();
				_swipingFinger = null;
			}
		}
	}

	public void OnFingerUp(Lean.Touch.LeanFinger finger)
	{
		if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
			return;

		if (finger == _swipingFinger)
		{
			_swipingFinger = null;
		}
	}

	void OnDestroy()
	{
		Lean.Touch.LeanTouch.OnFingerDown -= OnFingerDown;
		Lean.Touch.LeanTouch.OnFingerSet -= OnFingerSet;
		Lean.Touch.LeanTouch.OnFingerUp -= OnFingerUp;
	}

	#endregion
}
