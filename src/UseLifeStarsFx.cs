/*
 * Star particles that follow a target while shown. Show sets emission to seven per second and
 * schedules Hide after the given seconds, replacing any earlier schedule. Hide stops emission and
 * stops the following.
 */
using UnityEngine;

public class UseLifeStarsFx : MonoBehaviour
{
	public Transform target;
	public ParticleSystem particles;

	private bool _isVisible;

	public void Show(float time)
	{
		CancelInvoke("Hide");
		Invoke("Hide", time);
		ParticleSystem.EmissionModule module = particles.emission;
		module.rateOverTime = 7;
		_isVisible = true;
	}

	public void Hide()
	{
		_isVisible = false;
		CancelInvoke("Hide");
		ParticleSystem.EmissionModule module = particles.emission;
		module.rateOverTime = 0;
	}

	private void Update()
	{
		if (_isVisible)
			transform.position = target.position;
	}
}
