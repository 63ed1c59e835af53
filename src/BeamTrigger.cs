/*
 * Trigger handler that destroys interactive objects entering it, unless the game is paused.
 * Destructible objects get the destroy effect and optional meat and coin drops. Obstacles get a
 * small camera shake. Both are consumed with the assigned session stats, and any other type is
 * ignored.
 */
using UnityEngine;

public class BeamTrigger : MonoBehaviour
{
    public PlayerSesionStats playerSesionStats;

    public bool spawnCoin;
    
    public bool spawnMeat;

    public GameObject onDestroyFx;
    public float onDestroyFxAutoDestructDelay = 1f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Paused frames and untagged colliders are ignored before any component lookup.
        if(GamePlayController.IS_GAME_PAUSED || other.tag != "Interactive")
            return;
        
        // Every collider tagged Interactive must carry a BaseInteractiveObject for the Type check
        // to work.
        var obj = other.GetComponent<BaseInteractiveObject>();
                    
        // Destructible objects give fx and optional drops; Obstacle ones only shake the camera. Both
        // are consumed.
        if (obj.Type == InteractiveObjectType.Destructible)
        {
            // The position is read before Consume, so the effect and drops appear where the object
            // was hit.
            Vector3 objPos = obj.transform.position;
                    
            if (onDestroyFx != null)
            {
                // The destroy effect removes itself after onDestroyFxAutoDestructDelay seconds.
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
        else if(obj.Type == InteractiveObjectType.Obstacle)
        {
            MSingleton<FxManager>.Instance.ShakeCamera(ShakeType.SmallExplosion);
            obj.Consume(playerSesionStats);
        }
    }
}
