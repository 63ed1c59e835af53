/*
 * Forwards each non-obstacle collider tagged "Interactive" that enters this trigger to the player
 * controller set by Initialize, which must run before the first trigger event.
 */
using UnityEngine;

public class GraberTrigger : MonoBehaviour
{
    PlayerController _playerController;

    public void Initialize(PlayerController playerController)
    {
        _playerController = playerController;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (GamePlayController.IS_GAME_PAUSED || other.tag != "Interactive")
        {
            return;
        }

        BaseInteractiveObject targetObject = other.GetComponent<BaseInteractiveObject>();

        // Obstacles stop here, so this trigger only passes collectables and other non-obstacle
        // types on to the player.
        if(targetObject.Type == InteractiveObjectType.Obstacle)
        {
            return;
        }

        _playerController.OnCollidedWith(targetObject);
    }
}
