/*
 * Central access point to the object pools: each PullData entry maps a PullType to a SimplePuller.
 * Awake fills every pool, and CreatePulledObject hands out an object of the requested type placed
 * at the given position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PullManager : MSingleton<PullManager>
{
    public List<PullData> pullers=new List<PullData>();

    public override void Awake()
    {
        base.Awake();

        //initialize pullers
        foreach (var puller in pullers)
        {
            // Each pool reads DeviceData.Instance while filling, so that singleton must already be
            // set by this point.
            puller.puller.InitializePuller();
        }
    }

    public PulledObject CreatePulledObject(PullType type, Vector3 position)
    {
        // SingleOrDefault throws if two entries share a type, and returns null if none matches.
        PullData data = pullers.SingleOrDefault(o => o.type == type);

        if (data != null)
        {
            // This can still return null when the pool has no free objects.
            return data.puller.CreateObject(position);
        }
        Debug.LogError("Pull doesnt exist " + type);

        return null;
    }

}
[System.Serializable]
public class PullData
{
    public PullType type;
    public SimplePuller puller;
}
