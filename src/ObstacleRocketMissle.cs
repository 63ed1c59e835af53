/*
 * A rocket obstacle that stays hidden after Activate until Init shows it together with its UI
 * indicator. While active it moves left at the balance's rocketSpeed. The indicator is destroyed
 * after 3 seconds or on Deactivate, whichever comes first. Consuming the rocket adds score, spawns
 * smoke and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleRocketMissle : Obstacle
{
    GameObject _uiIndicator;

    public void Init(GameObject uiIndicator)
    {
        _uiIndicator = uiIndicator;

        gameObject.SetActive(true);

        // Started by name so Deactivate can stop it through the string overload.
        StartCoroutine("DestroyIndicatorDelayed");
    }

    public override int ConsumptionScore
    {
        get
        {
            return MSingleton<GameData>.Instance.currentBalance.scoreDestroyedObstacle;
        }

        // The setter ignores writes, so the score always comes from the current balance.
        protected set
        {
        }
    }

    IEnumerator DestroyIndicatorDelayed()
    {
        yield return new WaitForSeconds(3f);

        if (_uiIndicator != null)
        {
            Destroy(_uiIndicator);
        }
    }

    public override void Consume(PlayerSesionStats playerSesionStats)
    {
        playerSesionStats.AddScore(ConsumptionScore, false);

        MSingleton<FxManager>.Instance.CreateSimplePulledFx(PullType.SmokeFx, transform.position);
        Deactivate();
    }

    public override void Activate()
    {
        gameObject.SetActive(false);
        // Parks the rocket at local x 30, keeping its height, until Init shows it.
        transform.localPosition = new Vector3(30, transform.localPosition.y, 0);
    }

    public override void Deactivate()
    {
        if(_uiIndicator != null)
        {
            Destroy(_uiIndicator);
        }

        StopCoroutine("DestroyIndicatorDelayed");
        base.Deactivate();
    }

    void Update()
    {
        // Each step is rocketSpeed*deltaTime, capped at one unit per frame because the target lies
        // one unit left; e.g. speed 12 at 60 fps moves 0.2 per frame.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.left, MSingleton<GameData>.Instance.currentBalance.rocketSpeed * Time.deltaTime);
    }
}
