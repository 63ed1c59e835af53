/*
 * Pooled effect with no visual logic of its own that returns to its pool 1.5 seconds after
 * activation.
 */
using UnityEngine;

public class GroundCrackFx : PulledObject
{
    public override void Dectivate()
    {
    }

    public override void Activate()
    {
        Invoke("PutBackDelayed", 1.5f);
    }

    void PutBackDelayed()
    {
        Dectivate();
        PutBack();
    }
}
