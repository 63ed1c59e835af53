/*
 * Public parameterless methods that, when called, play the UI hit sound and shake the camera with
 * the lab-explosion preset.
 */
using UnityEngine;

public class HighscoreStampAnimationEvents : MonoBehaviour
{
	public void PlayHitSound()
	{
		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitUI);
	}

	public void ShakeCamera()
	{
		FxManager.Instance.ShakeCamera(ShakeType.LabExplosion);
	}
}
