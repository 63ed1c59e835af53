/*
 * Consumes interactive objects that touch this trigger and credits the session stats found on the
 * "Main" object. Destructibles spawn a meat effect, obstacles shake the camera, and collectables
 * are consumed unless they carry RandomMeat.
 */
using UnityEngine;

public class PoweupObjectDestructor : MonoBehaviour
{
    PlayerSesionStats _playerSesionStats;

    void Awake()
    {
        _playerSesionStats = GameObject.FindGameObjectWithTag("Main").GetComponent<PlayerSesionStats>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (GamePlayController.IS_GAME_PAUSED || other.tag != "Interactive")
        {
            return;
        }

        BaseInteractiveObject targetObject = other.GetComponent<BaseInteractiveObject>();

        if (targetObject.Type == InteractiveObjectType.Destructible)
        {
            FxManager.Instance.CreateSimplePulledFx(PullType.RandomMeat, targetObject.transform.position);
            targetObject.Consume(_playerSesionStats);
        }
        else if (targetObject.Type == InteractiveObjectType.Obstacle)
        {
            FxManager.Instance.ShakeCamera(ShakeType.SmallExplosion);
            targetObject.Consume(_playerSesionStats);
        }
        else if(targetObject.Type == InteractiveObjectType.Collectable)
        {
            // RandomMeat collectables are left in place, and other collectables are consumed with
            // no effect. Types that match no branch are ignored.
            if(targetObject.GetComponent<RandomMeat>() != null)
            {
                return;
            }
            targetObject.Consume(_playerSesionStats);
        }
    }
}
