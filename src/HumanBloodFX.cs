/*
 * Pooled blood effect: activation picks a random ground sprite and starts both particle systems,
 * and two seconds later both stop and the object returns to its pool.
 */
using UnityEngine;

public class HumanBloodFX : PulledObject
{
    public Sprite[] groundBlood;
    public SpriteRenderer groundSprite;
    public ParticleSystem bonesFx;
    public ParticleSystem bloodFx;



    public override void Dectivate()
    {
    }

    public override void Activate()
    {
        // The int overload of Random.Range excludes the upper bound, so any index from 0 to Length
        // - 1 can be picked.
        groundSprite.sprite = groundBlood[Random.Range(0, groundBlood.Length)];
        bloodFx.Play(true);
        bonesFx.Play();
        Invoke("PutBackDelayed", 2);
    }

    void PutBackDelayed()
    {
        bloodFx.Stop(true);
        bonesFx.Stop();
        Dectivate();
        PutBack();
    }
}
