/*
 * Plays the run sound sequence and the bite sound through SoundManager when its public methods are
 * called.
 */
using UnityEngine;

public class PlayerAnimationEvents : MonoBehaviour
{
    public void PlayFootstepSound()
    {
        SoundManager.Instance.PlaySfxSeqence(E_SFX_Seqence.Run);
    }

    public void PlayBiteSound()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Bite);
    }
}
