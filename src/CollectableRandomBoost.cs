/// <summary>
/// Power-up pickup that adds the power-up score, plays the collect sound, calls
/// OnRandomBoostCollected with false, then hides itself.
/// </summary>
public class CollectableRandomBoost : Collectable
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
        playerSesionStats.OnRandomBoostCollected(false);
        Deactivate();
    }
}
