/*
 * Active ability that spawns the projectile prefab at the spawn point, then starts the base
 * activation. The projectile gets the session stats, a two-second lifetime and the coin and meat
 * drop flags.
 */
using UnityEngine;

public class AbilityProjectile : BaseActiveAbility
{
    public GameObject prefab;

    public Transform spawnPoint;
    
    private PlayerSesionStats _playerSesionStats;

    public bool spawnCoin;
    
    public bool spawnMeat;

    public override void Awake()
    {
        // An object tagged Main carrying PlayerSesionStats must exist when this Awake runs.
        _playerSesionStats = GameObject.FindGameObjectWithTag("Main").GetComponent<PlayerSesionStats>();
        base.Awake();
    }

    public override void Activate()
    {
        var projectile = Instantiate(prefab, spawnPoint.position, Quaternion.identity);
        projectile.GetComponent<FlyingProjectile>().Init(_playerSesionStats, 2f, spawnCoin, spawnMeat);
        base.Activate();
    }

    public override void OnDeactivated()
    {
    }
}
