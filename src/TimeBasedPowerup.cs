/*
 * Base for timed powerups. Activate stores the completion callback and restarts a delayed
 * Deactivate, so a second activation resets the timer rather than stacking. Deactivate plays the
 * off sound, cancels any pending call and reports back through the callback.
 */
using UnityEngine;

public abstract class TimeBasedPowerup : MonoBehaviour
{
	public abstract TimeBasedPowerupType Type { get; }

	private System.Action<TimeBasedPowerup> _onDone;

	public virtual void Activate(int durationTime, System.Action<TimeBasedPowerup> onOver)
	{
		_onDone = onOver;
		CancelInvoke("Deactivate");
		Invoke("Deactivate", durationTime);
	}

	public virtual void Deactivate()
	{
		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.PowerupOff);
		CancelInvoke("Deactivate");
		if (_onDone != null)
			_onDone(this);
	}
}
