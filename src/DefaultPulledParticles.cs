/*
 * Pooled effect that plays its particle system when activated, then after resetDelay seconds stops
 * it and returns itself to its pool.
 */
using UnityEngine;

public class DefaultPulledParticles : PulledObject
{
    public ParticleSystem particle;
    public float resetDelay = 2;


    public override void Dectivate()
    {
    }

    public override void Activate()
    {
        particle.Play(true);
        Invoke("PutBackDelayed", resetDelay);
    }

    void PutBackDelayed()
    {
        particle.Stop();
        Dectivate();
        PutBack();
    }
}
