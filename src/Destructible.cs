/*
 * Shared consume behaviour for destructibles. It adds the subclass's score and sometimes plays a
 * positive voice line. It always plays both eat sound sets and then hides the object.
 */
using UnityEngine;

public abstract class Destructible : BaseInteractiveObject
{
    /// <summary>
    /// Static, so all destructibles share one rotation through the voices.
    /// </summary>
    private static int CurrentSound = 0;
    private static readonly E_SfxVoiceType[] DestructionVoices = new[]
    {
        E_SfxVoiceType.Positive_1,
        E_SfxVoiceType.Positive_2,
        E_SfxVoiceType.Positive_3,
        E_SfxVoiceType.Positive_4,
        E_SfxVoiceType.Positive_5,
        E_SfxVoiceType.Positive_6,
    };

    public override InteractiveObjectType Type
    {
        get { return InteractiveObjectType.Destructible; }
        protected set { }
    }

    public abstract DestructibleType DestructibleType { get; protected set; }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        playerSesionStats.AddScore(ConsumptionScore);
        // The voice plays one time in four. The index wraps after the sixth voice, so the next
        // index after 5 is 0.
        if (Random.Range(0, 4) == 2)
        {
            var voice = DestructionVoices[CurrentSound];
            CurrentSound++;
            if (CurrentSound == DestructionVoices.Length)
            {
                CurrentSound = 0;
            }

            SoundManager.Instance.PlayVoice(voice);
        }

        SoundManager.Instance.PlayRandomSfx(E_SfxRandomType.Eat);
        SoundManager.Instance.PlayRandomSfx(E_SfxRandomType.Eat2);
        Deactivate();
    }
}
