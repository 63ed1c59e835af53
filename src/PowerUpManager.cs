/*
 * Holds the scene's single and rage-mode powerups and the active abilities found on
 * abilityContainer, and routes requests to them by type. Game-start and reload messages arrive
 * through QuickCall. On start, every powerup in both lists is initialized. On reload, activated
 * single powerups are deactivated and every rage-mode powerup is cleared. The listeners are
 * registered in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PowerUpManager : MonoBehaviour {

    public GameObject abilityContainer;

    public List<BaseSinglePowerup> singlePowerups = new List<BaseSinglePowerup>();
    public List<BaseRageModePowerup> rageModePowerups = new List<BaseRageModePowerup>();

    public float magnetDuration;
    public float x2ScoreDuration;
    public float laserDuration;
    public float rocketDuration;

    List<BaseActiveAbility> _abilities = new List<BaseActiveAbility>();

    private void Awake()
    {
        // The abilities are collected once here, so components added to the container later are
        // not found by GetAbility.
        _abilities = abilityContainer.GetComponents<BaseActiveAbility>().ToList();
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RegisterListener(OnGameStarted);
    }

	/// <summary>
	/// Keys Q, W and E each add one part to the laser, RoboRex and rocket rage-mode powerups.
	/// </summary>
	void Update () {
        if(Input.GetKeyDown(KeyCode.Q))
        {
            AddRageModePart(RageModePowerupType.Laser);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            AddRageModePart(RageModePowerupType.RoboRex);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            AddRageModePart(RageModePowerupType.Rocket);
        }
	}

    void OnGameStarted(OnGameStartedMessage obj)
    {
        singlePowerups.ForEach(o => o.Initialize());
        rageModePowerups.ForEach(o => o.Initialize());
    }

    public void ActivateSinglePowerup(SinglePowerupType type)
    {
        // SingleOrDefault returns null when no powerup has this type, and that case is ignored. It
        // throws if two entries share the type, so each type must appear at most once in the list.
        var targetPowerUp = singlePowerups.SingleOrDefault(o => o.Type == type);

        if (targetPowerUp != null)
        {
            targetPowerUp.Activate();
        }

    }

    void DisableAllActivatedSinglePowerups()
    {
        foreach (var powerUp in singlePowerups)
        {
            if (powerUp.isActivated)
            {
                powerUp.Deactivate();
            }
        }
    }

    public void AddRageModePart(RageModePowerupType type)
    {
         
        var targetPowerUp = rageModePowerups.SingleOrDefault(o => o.Type == type);

        if (targetPowerUp != null)
        {
            targetPowerUp.OnPartCollected();
        }

    }

    public void ClearAllRageModePowerups()
    {
        foreach(var powerUp in rageModePowerups)
        {
            powerUp.Clear();
        }
    }

    public BaseActiveAbility GetAbility(ActiveAbilityType type)
    {
        // Returns null when no ability matches, and throws if two abilities share a type, the same
        // one-per-type rule as the powerup lookups.
        return _abilities.SingleOrDefault(o => o.type == type);
    }

    void OnReloadGame(ReloadGameMessage o)
    {
        DisableAllActivatedSinglePowerups();
        ClearAllRageModePowerups();
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RemoveListner(OnGameStarted);
    }
}
