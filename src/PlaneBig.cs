/*
 * Large plane destructible that flies to local x -10 over a fixed four seconds after a trigger
 * tagged AdditionalActivator enters it. Consume scores through Destructible, plays a ground hit
 * and screams half the time. It then stops the flight and asks PullManager for a big plane
 * explosion.
 */
using System.Collections;
using UnityEngine;

public class PlaneBig : Destructible
{
    /// <summary>
    /// Absolute local target rather than an offset from the start.
    /// </summary>
    private static readonly Vector3 _locatTarget = new Vector3(-10, 0, 0);
    private static readonly float _movementTime = 4f;

    public override DestructibleType DestructibleType
    {
        get { return global::DestructibleType.NpcPlaneBig; }
        protected set { }
    }

    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreAirplaneBig; }
        protected set { }
    }

    public Transform planeExplosionTarget;

    public override void Activate()
    {
        // Stopped before the base reset so an earlier flight does not keep moving the plane after
        // it is returned to the origin.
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

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);

        // Random.Range(0, 2) returns 0 or 1, so the scream plays one time in two.
        if (Random.Range(0, 2) == 1)
        {
            SoundManager.Instance.PlaySfxSeqence(E_SFX_Seqence.Scream, 10);
        }
        StopCoroutine("MoveToPosition");
        MSingleton<PullManager>.Instance.CreatePulledObject(PullType.PlaneBigExplosion, transform.position);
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
        while (t < 1.0f)
        {
            // With a fixed 4 seconds, t rises by 1/240 per frame at 60 fps, so the flight lasts
            // 240 frames.
            t += Time.deltaTime / _movementTime;
            transform.localPosition = Vector3.Lerp(currentPos, _locatTarget, t);
            yield return null;
        }
    }
}
