/*
 * Trigger handler that sends each Collectable interactive object carrying a Coin towards
 * coinLerpTarget. Untagged colliders, other object types and collectables without a Coin are
 * ignored.
 */
using UnityEngine;

public class MagnetController : MonoBehaviour
{
    public Transform coinLerpTarget;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Interactive")
        {
            return;
        }
        
        var obj = other.GetComponent<BaseInteractiveObject>();
                            
        if (obj.Type == InteractiveObjectType.Collectable)
        {
            Coin c = obj.GetComponent<Coin>();

            if (c != null)
            {
                c.LerpTo(coinLerpTarget);
            }
        }
    }
}
