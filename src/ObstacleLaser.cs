/// <summary>
/// Laser obstacle that, when consumed, adds the destroyed-obstacle score, spawns smoke at its
/// position and hides itself.
/// </summary>
public class ObstacleLaser : Obstacle
{
    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreDestroyedObstacle; }
        protected set { }
    }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        playerSesionStats.AddScore(ConsumptionScore);
        MSingleton<FxManager>.Instance.CreateSimplePulledFx(PullType.SmokeFx, transform.position);
        Deactivate();
    }
}
