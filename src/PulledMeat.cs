/*
 * Pooled meat piece that gets a random skin and switched-on physics at activation. Deactivation
 * turns physics off and returns it to the pool at once.
 */
using UnityEngine;

public class PulledMeat : PulledObject
{
    private Rigidbody2D _rigidBody;
    private RandomMeat _randomMeat;

    void Awake()
    {
        _rigidBody = GetComponent<Rigidbody2D>();
        _randomMeat = GetComponent<RandomMeat>();
    }

    public override void Dectivate()
    {
        _rigidBody.simulated = false;
        PutBack();
    }

    public override void Activate()
    {
        _randomMeat.RandomizeMeatSkin();
        _rigidBody.simulated = true;
    }
}
