/*
 * Counts down the time left until the daily bonus, once per real-time second, and reports each new
 * value through onDailyBonusCounterUpdated. When the countdown reaches zero, it sets
 * hasDailyBonusToClaim. UpdateCounter must be called first, because pause handling does nothing
 * until then. Time that passes while the app is paused is subtracted when it resumes.
 */
using System;
using System.Collections;
using UnityEngine;

public class DailyBonusCounter : MSingleton<DailyBonusCounter>
{
	private TimeSpan _timeToDailyBonus;
	public Action<TimeSpan> onDailyBonusCounterUpdated;
	public bool hasDailyBonusToClaim;
	private bool isCounterInitialized;
	
	private DateTime pauseTime;
	private bool _isPaused;
	
	public void UpdateCounter(TimeSpan timeToDailyBonus)
	{
		isCounterInitialized = true;
		hasDailyBonusToClaim = false;
		// Stopping the coroutine first keeps two countdowns from running at once and subtracting
		// twice per second.
		StopCoroutine("Counter");
		this._timeToDailyBonus = timeToDailyBonus;
		StartCoroutine("Counter");
	}
	
	IEnumerator Counter()
	{
		// A start of 3 seconds reports 2, 1, 0, then 0 again after the loop. A start of zero or
		// less skips the loop, reports once and sets the flag at once.
		while (_timeToDailyBonus.TotalSeconds > 0)
		{
			yield return new WaitForSecondsRealtime(1);
			_timeToDailyBonus = _timeToDailyBonus.Subtract(TimeSpan.FromSeconds(1));
			if (onDailyBonusCounterUpdated != null)
			{
				onDailyBonusCounterUpdated(_timeToDailyBonus);
			} 
		}
		if (onDailyBonusCounterUpdated != null)
		{
			onDailyBonusCounterUpdated(_timeToDailyBonus);
		} 
		this.hasDailyBonusToClaim = true;
	}
	
	void OnApplicationPause(bool pause)
	{
		// Pauses are ignored before the first UpdateCounter call and while a bonus is waiting to
		// be claimed.
		if (!isCounterInitialized || hasDailyBonusToClaim)
			return;
		
		if (pause)
		{
			_isPaused = true;
			pauseTime = DateTime.Now;
			Debug.Log("TODO - local notiffications");
		}
		else if (_isPaused)
		{
			TimeSpan timeDelta = DateTime.Now - pauseTime;
			_isPaused = false;
		
			if (_timeToDailyBonus.TotalSeconds > 0)
			{
				_timeToDailyBonus = _timeToDailyBonus.Subtract(timeDelta);
				if (_timeToDailyBonus.TotalSeconds <= 0)
				{
					// Clamping to zero makes the restarted Counter report 0 and set the flag
					// without waiting.
					_timeToDailyBonus = TimeSpan.Zero;
				}
				UpdateCounter(_timeToDailyBonus);
			}
		}
	}
}
