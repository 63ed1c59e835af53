/*
 * Projectile that moves along world +x and destroys itself after the lifetime given to Init. While
 * the game is not paused, it consumes interactive objects it touches. Destructible objects also
 * get the destroy effect and an optional meat drop. Obstacles get a small camera shake. Both kinds
 * can also drop a coin. Init must be called right after instantiation, or the session stats and
 * drop flags stay unset.
 */
using UnityEngine;

public class FlyingProjectile : MonoBehaviour
{
    public float speed = 5f;

    private bool spawnCoin;
    
    private bool spawnMeat;

    public GameObject onDestroyFx;
    public float onDestroyFxAutoDestructDelay = 1f;
    
    
    private PlayerSesionStats _playerSesionStats;
    public void Init(PlayerSesionStats sessionStats, float autoDestroyTime, bool spawnCoin, bool spawnMeat)
    {
        _playerSesionStats = sessionStats;
        this.spawnCoin = spawnCoin;
        this.spawnMeat = spawnMeat;
        // The projectile removes itself after autoDestroyTime seconds even if it hits nothing;
        // AbilityProjectile passes 2.
        Destroy(gameObject, autoDestroyTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (GamePlayController.IS_GAME_PAUSED || other.tag != "Interactive")
            return;

        var obj = other.GetComponent<BaseInteractiveObject>();

        // Unlike the beam and the blast, the projectile can also drop a coin from Obstacle objects.
        if (obj.Type == InteractiveObjectType.Destructible)
        {
            Vector3 objPos = obj.transform.position;

            if (onDestroyFx != null)
            {
                Destroy(Instantiate(onDestroyFx, objPos, Quaternion.identity), onDestroyFxAutoDestructDelay);
            }

            if (spawnMeat)
            {
                MSingleton<FxManager>.Instance.CreateSimplePulledFx(PullType.RandomMeat, objPos);
            }

            // Here the coin is created after Consume, using the position captured before it.
            obj.Consume(_playerSesionStats);
            
            if (spawnCoin)
            {
                MSingleton<PullManager>.Instance.CreatePulledObject(PullType.Coin, objPos);
            }

        }
        else if (obj.Type == InteractiveObjectType.Obstacle)
        {
            MSingleton<FxManager>.Instance.ShakeCamera(ShakeType.SmallExplosion);
            obj.Consume(_playerSesionStats);
            
            if (spawnCoin)
            {
                MSingleton<PullManager>.Instance.CreatePulledObject(PullType.Coin, obj.transform.position);
            }
        }
    }

    private void Update()
    {
        // MoveTowards clamps at the target one unit ahead, so the step is speed * deltaTime but at
        // most one unit per frame. Example: speed 5 at 60 frames per second moves about 0.083
        // units per frame.
        transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.right, speed * Time.deltaTime);
    }
}
