/*
 * A trigger collider on the player that moves between predefined slot positions and passes hits on
 * interactive objects to the PlayerController. SetNewClolliderSlot restarts an eased move toward
 * the slot chosen by the status, while ResetToSlotImmediately snaps there with no animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
    /// <summary>
    /// Length of one slot move, in seconds.
    /// </summary>
    const float _movementTime = 0.2f;

    public bool ignoreDestructive;

    [HideInInspector] public int currentSlotID = 1;

    public PlayerController playerController;

    public Transform[] slots;

    public void ResetToSlotImmediately(int slotId)
    {
        currentSlotID = slotId;
        transform.localPosition = slots[currentSlotID].localPosition;
    }

    public void SetNewClolliderSlot(PlayerStatus status)
    {
        if (status != PlayerStatus.Killed)
        {
            currentSlotID = (int)status;
            // The string-based stop and start make a new status restart the move from the current
            // position, so two moves never run at once.
            StopCoroutine("MoveToPosition");
            StartCoroutine("MoveToPosition");
        }
    }

    IEnumerator MoveToPosition()
    {
        Vector3 currentPos = transform.localPosition;
        float t = 0;
        while (t < 1f)
        {
            // t grows by deltaTime / 0.2 each frame, so at 60 fps it reaches 1 after about 12
            // frames. The last step may pass 1, but Vector3.Lerp clamps to the target.
            t += Time.deltaTime / _movementTime;
            transform.localPosition = Vector3.Lerp(currentPos, slots[currentSlotID].localPosition, t);
            yield return null;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (GamePlayController.IS_GAME_PAUSED) return;

        if (other.tag == "Interactive")
        {
            BaseInteractiveObject interactiveObject = other.GetComponent<BaseInteractiveObject>();

            // Every collider tagged Interactive is expected to carry a BaseInteractiveObject.
            // Colliders flagged ignoreDestructive pass over destructibles.
            if (interactiveObject.Type == InteractiveObjectType.Destructible && ignoreDestructive)
            {
                return;
            }

            playerController.OnCollidedWith(interactiveObject);
        }
    }
}
