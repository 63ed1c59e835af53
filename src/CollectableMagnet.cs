/// <summary>
/// Power-up pickup that adds the balance's power-up score, plays the collect sound, calls
/// OnMagnetCollected on the session stats and hides itself.
/// </summary>
public class CollectableMagnet : Collectable
{
    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreCollectablePowerup; }
        protected set { }
    }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        playerSesionStats.AddScore(ConsumptionScore);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.OnCollected);
        playerSesionStats.OnMagnetCollected();
        Deactivate();
    }
}
