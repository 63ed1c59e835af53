/*
 * Blue rage mode aims a laser at one of several slot transforms, and vertical swipes step the
 * chosen slot up or down. Activate shows the laser and goggle objects, starts the rocket sounds
 * and effects, and switches the in-game state to laser. It also pauses level progression and plays
 * the laser animation before the base class schedules deactivation. Deactivate undoes these steps,
 * restores default gravity and reports back through the base callback. Touch handlers are
 * subscribed on wake and removed on destroy, and they do nothing while the mode is disabled or the
 * game is paused.
 */
using UnityEngine;

public class PowerupBlue : TimeBasedPowerup
{
	private Lean.Touch.LeanFinger _swipingFinger;
	private bool _isEnabled;

	public Transform laserObject;
	public GameObject laserGoogle;
	private GameProgression _progressionManager;
	public Transform[] lookAtSlots;

	/// <summary>
	/// Index into lookAtSlots, set to 1 on both activate and deactivate, so fewer than two slots
	/// would leave Update indexing past the array.
	/// </summary>
	private int _currentSlotId;

	public override TimeBasedPowerupType Type
	{
		get { return TimeBasedPowerupType.RageModeBlue; }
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

	public PlayerAnimationController animationController;
	public StateInGame inGameFsmState;

	public override void Activate(int durationTime, System.Action<TimeBasedPowerup> onDone)
	{
		laserGoogle.SetActive(true);
		_currentSlotId = 1;

		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.RocketLoop);
		FxManager.Instance.OnRocketActivated();
		inGameFsmState.ActivateLaser();
		_progressionManager.PauseProgression();
		animationController.PlayLaserAnimation();
		_isEnabled = true;

		laserObject.gameObject.SetActive(true);

		QuickCall<OnRageModeActivated>.Invoke(new OnRageModeActivated(RageModeCollectableType.RageBlue, durationTime));

		base.Activate(durationTime, onDone);
	}

	public override void Deactivate()
	{
		laserGoogle.SetActive(false);

		_currentSlotId = 1;
		SoundManager.Instance.PauseSingleFx(E_SFX_Single.RocketLoop);
		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
		Physics2D.gravity = new Vector2(0f, ConstData.DEFAULT_GRAVITY);
		FxManager.Instance.OnRocketDeactivated();
		inGameFsmState.DeactivateLaser();
		_progressionManager.ResumeProgression();
		animationController.StopLaserAnimation();

		_isEnabled = false;

		laserObject.gameObject.SetActive(false);
		QuickCall<OnRageModeDeactivated>.Invoke(new OnRageModeDeactivated(RageModeCollectableType.RageBlue));
		base.Deactivate();
	}

	private void OnSwipeUp()
	{
		_currentSlotId++;
		// Clamping keeps the index inside the slot array; with three slots, swiping up from 2
		// stays at 2.
		_currentSlotId = Mathf.Clamp(_currentSlotId, 0, lookAtSlots.Length - 1);
	}

	private void OnSwipeDown()
	{
		_currentSlotId--;
		_currentSlotId = Mathf.Clamp(_currentSlotId, 0, lookAtSlots.Length - 1);
	}

	void Update()
	{
		if (!_isEnabled || GamePlayController.IS_GAME_PAUSED)
			return;

		// Each frame the laser turns 15 times deltaTime of the way toward facing the chosen slot,
		// roughly a quarter of the gap per frame at 60 fps.
		Quaternion lookRotation = Quaternion.LookRotation(lookAtSlots[_currentSlotId].position - laserObject.position);
		laserObject.rotation = Quaternion.Slerp(laserObject.rotation, lookRotation, 15f * Time.deltaTime);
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

		// Only the finger pressed during laser mode is tracked. Once its recent movement passes
		// the swipe threshold, the sign of its vertical direction picks up or down, and the finger
		// is cleared so that one drag gives a single step.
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
