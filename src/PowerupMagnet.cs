/*
 * Magnet powerup that widens its own circle collider to the enabled magnet size while active and
 * shrinks it back on deactivation. Activation also broadcasts a boost message.
 */
using UnityEngine;

public class PowerupMagnet : BaseSinglePowerup
{
    private CircleCollider2D _magnetCollider;

    void Awake()
    {
        _magnetCollider = GetComponent<CircleCollider2D>();
        // The collider starts at the disabled size, so the magnet is narrow until the first
        // activation.
        _magnetCollider.radius = ConstData.MAGNET_SIZE_DISABLED;
    }

    public override SinglePowerupType Type => SinglePowerupType.Magnet;

    public override void Activate()
    {
        QuickCall<OnBoostActivated>.Invoke(new OnBoostActivated());
        base.Activate();
        // The radius is widened only after the base activation has started the timer.
        _magnetCollider.radius = ConstData.MAGNET_SIZE_ENABLED;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        _magnetCollider.radius = ConstData.MAGNET_SIZE_DISABLED;
    }
}
