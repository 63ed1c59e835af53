/*
 * Provides two parameterless public methods that play a UI hit effect and a voice line through the
 * sound manager, so animation events can call them.
 */
using UnityEngine;

public class InitLogoAnimationFxEvents : MonoBehaviour
{
    public void PlaySoundA()
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitUI);
    }

    public void PlaySoundB()
    {
        SoundManager.Instance.PlayVoice(E_SfxVoiceType.UnstoppableRex, 0f, 1f, true);
    }
}
