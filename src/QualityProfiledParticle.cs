/*
 * Replaces the attached particle system's bursts at start with a single burst whose min and max
 * counts come from burstLow on the Low quality profile, or from burstHigh otherwise.
 */
using UnityEngine;

public class QualityProfiledParticle : MonoBehaviour
{
    public Vector2 burstLow;
    public Vector2 burstHigh;

    public float repeatInterval = 1f;

    void Start()
    {
        // Unity's bool conversion skips all setup when DeviceData has no instance.
        if (MSingleton<DeviceData>.Instance)
        {
            var ps = GetComponent<ParticleSystem>();

            ParticleSystem.EmissionModule em = ps.emission;

            em.enabled = true;

            if (MSingleton<DeviceData>.Instance.currentQualityProfile == QualityProfile.Low)
            {
                // Burst(time 0, min, max, 1 cycle, repeatInterval); the short casts truncate, so
                // burstLow (3.7, 5) gives counts 3 and 5.
                em.SetBursts(
                new ParticleSystem.Burst[]{
                    new ParticleSystem.Burst(0, (short)burstLow.x, (short)burstLow.y, 1, repeatInterval)
                });
            }
            else
            {
                em.SetBursts(
                 new ParticleSystem.Burst[]{
                    new ParticleSystem.Burst(0, (short)burstHigh.x, (short)burstHigh.y, 1, repeatInterval)
                 });
            }
        }
    }
}
