/*
 * Green rage mode only logs and broadcasts the matching rage-mode start event (with its duration)
 * and end event, then relies on the base class for timing and the completion callback.
 */
using UnityEngine;

public class PowerupGreen : TimeBasedPowerup 
{
	public override TimeBasedPowerupType Type
	{
		get { return TimeBasedPowerupType.RageModeGreen; }
	}

	public override void Activate(int durationTime, System.Action<TimeBasedPowerup> onDone)
	{
		Debug.Log("Green - activated");
		QuickCall<OnRageModeActivated>.Invoke(new OnRageModeActivated(RageModeCollectableType.RageGreen, durationTime));
		base.Activate(durationTime, onDone);
	}

	public override void Deactivate()
	{
		Debug.Log("Green - deactivated");
		QuickCall<OnRageModeDeactivated>.Invoke(new OnRageModeDeactivated(RageModeCollectableType.RageGreen));
		base.Deactivate();
	}
}
