/*
 * Double-score powerup that broadcasts a boost on activation and tells the session stats that
 * double score has ended, after the base deactivation runs.
 */
using UnityEngine;

public class PoweupDoubleScore : BaseSinglePowerup
{
    public PlayerSesionStats playerSesionStats;
    public override SinglePowerupType Type => SinglePowerupType.DoubleScore;

    public override void Activate()
    {
        QuickCall<OnBoostActivated>.Invoke(new OnBoostActivated());
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        playerSesionStats.OnDoubleScoreDeactivated();
    }
}
