/*
 * Base for pooled objects: Init ties an instance to its SimplePuller and records its parked
 * position, which PutBack restores before handing the object back.
 */
using UnityEngine;

public abstract class PulledObject : MonoBehaviour
{
    private SimplePuller _owner;

    public Vector3 basePosition;

    public abstract void Dectivate();

    public abstract void Activate();

    public void Init(SimplePuller owner)
    {
        _owner = owner;
        basePosition = transform.position;
    }

    public virtual void PutBack()
    {
        this.transform.position = this.basePosition;
        _owner.PutObjectBack(this);
    }
}
