/*
 * Small car destructible that drives toward local x -3 after a trigger tagged AdditionalActivator
 * enters it. The drive runs as a coroutine started by name so it can be stopped by name on
 * Activate, Deactivate and Consume. Consume scores through Destructible, may scream and asks
 * PullManager for a small car explosion at the car's position.
 */
using System.Collections;
using UnityEngine;

public class CarSmall : Destructible
{
    /// <summary>
    /// Absolute local target, so the car stops at x -3, not 3 units from its start.
    /// </summary>
    private static readonly Vector3 _locatTarget = new Vector3(-3, 0, 0);

    private static readonly float _minMovementTime = 2f;
    private static readonly float _maxMovementTime = 3.5f;


    public override DestructibleType DestructibleType
    {
        get { return global::DestructibleType.NpcCarSmall; }
        protected set { }
    }

    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreCarSmall; }
        protected set { }
    }

    public override void Activate()
    {
        // Stopping first keeps an unfinished drive from moving the car off the origin that
        // base.Activate sets.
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
        // One chance in four, since the range 0 to 4 excludes 4.
        if (UnityEngine.Random.Range(0, 4) == 1)
        {
            SoundManager.Instance.PlaySfxSeqence(E_SFX_Seqence.Scream, 10);
        }
        StopCoroutine("MoveToPosition");
        MSingleton<PullManager>.Instance.CreatePulledObject(PullType.CarSmallExplosion, transform.position);
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "AdditionalActivator")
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
            // Each frame t grows by deltaTime over a random 2 to 3.5 seconds. For 2 seconds at 60
            // fps that is 1/120, so the car arrives after 120 frames.
            t += Time.deltaTime / movementTime;
            transform.localPosition = Vector3.Lerp(currentPos, _locatTarget, t);
            yield return null;
        }
    }
}
