/*
 * Counts down effectDuration after each enable, then stops the particle system and its children
 * and disables any CFX3_Demo_Translate on the same object.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;

	void OnEnable ()
    {
	    _totalTime=effectDuration;
	}	

	void Update ()
	{
		
		// A duration of zero or less never starts the countdown, so the effect is never stopped.
		if (_totalTime > 0)
		{
			_totalTime-=Time.deltaTime;
			// Fires once per enable, because afterwards _totalTime is at or below zero and the
			// outer check skips.
			if(_totalTime <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);

				CFX3_Demo_Translate translate = gameObject.GetComponent<CFX3_Demo_Translate>();
				if (translate != null)
				{
					translate.enabled = false;
				}
			}
		}		
	}

	float _totalTime;
}
