/*
 * Base for reusable interactive objects: Activate puts the object back at its parent's origin and
 * shows it, Deactivate hides it, and each subclass defines Consume.
 */
using UnityEngine;

public abstract class BaseInteractiveObject : MonoBehaviour
{
    public abstract InteractiveObjectType Type { get; protected set; }

    public abstract int ConsumptionScore { get; protected set; }

    public virtual void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public virtual void Activate()
    {
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
    }

    public abstract void Consume(PlayerSesionStats playerSesionStats);
}
