/*
 * Rage-mode part pickup that adds its balance score and plays the collect sound. It then hands its
 * part type to the session stats, shows the coin effect and hides itself.
 */
using UnityEngine;

public class CollectableRagePart : Collectable
{
    public bool randomizeType = false;
    public RageModePowerupType type;
    public override int ConsumptionScore
    {
        get { return MSingleton<GameData>.Instance.currentBalance.scoreCollectableRageModePart; }
        protected set { }
    }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        if (randomizeType)
        {
            // Picks an index below the count of the enum's names and casts it to the enum, which
            // assumes the enum values run from 0 without gaps.
            type = (RageModePowerupType)UnityEngine.Random.Range(0, System.Enum.GetNames(typeof(RageModePowerupType)).Length);
        }
        playerSesionStats.AddScore(ConsumptionScore);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.OnCollected);
        playerSesionStats.AddRageModePart(type);
        MSingleton<FxManager>.Instance.OnCoinCollected(transform.position);
        Deactivate();
    }
}
