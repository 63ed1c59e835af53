/*
 * Active ability that clears interactive objects around the camera. It collects every 2D collider
 * within 30 units of the camera's x and y, and can spawn a three-second effect either under the
 * player or at the player's position. Destructible objects get the destroy effect, optional meat
 * and coin drops and are consumed. Obstacles trigger a small camera shake and are consumed. Any
 * other type is ignored. The base activation runs only after all of this.
 */
using UnityEngine;

public class AbilityScreenBlast : BaseActiveAbility
{
    private Transform mainCamera;

    public PlayerSesionStats playerSesionStats;

    public GameObject fxPrefab;
    
    public Transform playerPrefab;

    public bool attachToPlayer;
    
    public bool spawnCoin;
    
    public bool spawnMeat;

    public GameObject onDestroyFx;
    public float onDestroyFxAutoDestructDelay = 1f;

    public override void Awake()
    {
        // The camera transform is cached once in Awake, so the blast centre follows this camera
        // even if Camera.main later changes.
        mainCamera = Camera.main.transform;
        base.Awake();
    }

    public override void Activate()
    {
        // Physics2D uses only x and y, so the z of 0 has no effect on the 30-unit circle.
        var colliders = Physics2D.OverlapCircleAll(new Vector3(mainCamera.position.x, mainCamera.position.y, 0), 30f);

        if (fxPrefab != null)
        {
            if (attachToPlayer)
            {
                // Parenting to the player makes the effect follow the player for its three
                // seconds.
                Destroy(Instantiate(fxPrefab, playerPrefab), 3f);
            }
            else
            {
                // This variant stays at the player's position at spawn time and does not follow.
                Destroy(Instantiate(fxPrefab, playerPrefab.position, Quaternion.identity), 3f);
            }
        }

        foreach (var c in colliders)
        {
            if (c.tag != "Interactive")
            {
                continue;
            }
            
            // Every collider tagged Interactive must carry a BaseInteractiveObject, or the Type
            // read below fails.
            var obj = c.GetComponent<BaseInteractiveObject>();
                    
            // Destructible objects give fx and optional drops; Obstacle ones only shake the camera.
            // Both are consumed, and any other type is skipped.
            if (obj.Type == InteractiveObjectType.Destructible)
            {
                var objPos = c.transform.position;
                        
                if (onDestroyFx != null)
                {
                    // Each destroy effect removes itself after onDestroyFxAutoDestructDelay
                    // seconds (one second by default).
                    Destroy(Instantiate(onDestroyFx, objPos, Quaternion.identity), onDestroyFxAutoDestructDelay);
                }
                        
                
                        
                if (spawnMeat)
                {
                    MSingleton<FxManager>.Instance.CreateSimplePulledFx(PullType.RandomMeat, objPos);
                }
                        
                if (spawnCoin)
                {
                    MSingleton<PullManager>.Instance.CreatePulledObject(PullType.Coin, objPos);
                }
                        
                obj.Consume(playerSesionStats);
            }
            else if (obj.Type == InteractiveObjectType.Obstacle)
            {
                MSingleton<FxManager>.Instance.ShakeCamera(ShakeType.SmallExplosion);
                obj.Consume(playerSesionStats);
            }
        }
        
        base.Activate();
    }

    public override void OnDeactivated()
    {
    }
}
