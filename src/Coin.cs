/*
 * Coin pickup that adds one coin rather than score and, after LerpTo, glides toward a target
 * transform every frame until it is deactivated.
 */
using UnityEngine;

public class Coin : Collectable
{
    private Transform _lerpTarget;
    private bool _isLerping;

    private float lerpSpeed = 14;

    public override int ConsumptionScore { get; protected set; }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        SoundManager.Instance.coinSequence.Play(0.3f);
        playerSesionStats.AddCoin(1);
        MSingleton<FxManager>.Instance.OnCoinCollected(transform.position);
        Deactivate();
    }

    public override void Deactivate()
    {
        // Clearing the flag stops a reused coin from chasing its old target.
        _isLerping = false;
        base.Deactivate();
    }

    public override void Activate()
    {
        base.Activate();
    }
    
    public void LerpTo(Transform lerpTarget)
    {
        _lerpTarget = lerpTarget;
        _isLerping = true;
    }

    private void Update()
    {
        if (_isLerping)
        {
            // Each frame covers a fixed share of the remaining distance, for example 14 × 1/60 ≈
            // 0.23 at 60 fps, so the coin eases in with no fixed arrival time.
            transform.position = Vector3.Lerp(transform.position, _lerpTarget.position, lerpSpeed * Time.deltaTime);
        }
    }
}
