/*
 * Pooled coin that shows its GameObject on activation, then hides it and returns to its pool two
 * seconds later.
 */
using UnityEngine;

public class PulledCoin : PulledObject
{
    public override void Dectivate()
    {
        this.gameObject.SetActive(false);
    }

    public override void Activate()
    {
        this.gameObject.SetActive(true);
        Invoke("PutBackDelayed", 2);
    }

    void PutBackDelayed()
    {
        Dectivate();
        PutBack();
    }
}
