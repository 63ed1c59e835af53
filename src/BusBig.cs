/*
 * Large bus destructible that drives toward local x 3 once a trigger tagged AdditionalActivator
 * enters it. The drive is a coroutine started by name, so Activate, Deactivate and Consume can
 * stop it by name. Consume adds score and sounds through Destructible, may scream and spawns a big
 * car explosion effect.
 */
using System.Collections;
using UnityEngine;

public class BusBig : Destructible
{
    /// <summary>
    /// Absolute local target, so the bus ends at x 3 wherever it started.
    /// </summary>
    private static readonly Vector3 _locatTarget = new Vector3(3, 0, 0);

    private static readonly float _minMovementTime = 2f;
    private static readonly float _maxMovementTime = 3.5f;


    public override DestructibleType DestructibleType
    {
        get { return global::DestructibleType.NpcBusA; }
        protected set { }
    }

    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreBusA; }
        protected set { }
    }

    public override void Activate()
    {
        // Stopped before the base reset so that a running drive cannot pull the bus away from its
        // reset position.
        StopCoroutine("MoveToPosition");
        base.Activate();
    }

    public override void Deactivate()
    {
        StopCoroutine("MoveToPosition");
        base.Deactivate();
    }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        base.Consume(playerSesionStats);
        // Random.Range(0, 4) returns 0 to 3, so the scream plays one time in four.
        if (Random.Range(0, 4) == 1)
        {
            SoundManager.Instance.PlaySfxSeqence(E_SFX_Seqence.Scream, 10);
        }
        StopCoroutine("MoveToPosition");
        MSingleton<FxManager>.Instance.CreateSimplePulledFx(PullType.CarBigExplosion, transform.position);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "AdditionalActivator")
        {
            StartCoroutine("MoveToPosition");
        }
    }

    public IEnumerator MoveToPosition()
    {
        Vector3 currentPos = transform.localPosition;
        float t = 0;
        float movementTime = UnityEngine.Random.Range(_minMovementTime, _maxMovementTime);
        while (t < 1.0f)
        {
            // t reaches 1 after movementTime seconds, for example about 150 frames for 2.5 seconds
            // at 60 fps. Lerp clamps t, so the last frame lands exactly on the target.
            t += Time.deltaTime / movementTime;
            transform.localPosition = Vector3.Lerp(currentPos, _locatTarget, t);
            yield return null;
        }
    }
}
