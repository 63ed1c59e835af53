/*
 * Fixed-size object pool. InitializePuller creates size instances parked below the play area and
 * stores them as available. CreateObject moves the first available object to the requested
 * position, activates it and marks it in use, and PutObjectBack, called through
 * PulledObject.PutBack, makes it available again.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimplePuller : MonoBehaviour
{
    public GameObject LowPrefab, HighPrefab;

    public float xPullPosition;

    public List<PulledObject> availableObjects = new List<PulledObject>();
    public List<PulledObject> currentlyUsedObjects = new List<PulledObject>();

    public int size=5;

    public void InitializePuller()
    {
        // Parked copies are spread 2 units apart vertically; with size 5 their y values are -100,
        // -98, -96, -94 and -92.
        float spawnHeightOffset = 0;

        //choose between low and high prefab based on the quality profile
        GameObject toSpawn = MSingleton<DeviceData>.Instance.currentQualityProfile == QualityProfile.Low ? LowPrefab : HighPrefab;

        for (int i = 0; i < size; i++)
        {
            GameObject go = Instantiate(toSpawn, new Vector3(xPullPosition, -100 + spawnHeightOffset, 0), Quaternion.identity);
            // SetParent keeps the world position by default, so the basePosition recorded by Init
            // is this parked spot.
            go.transform.SetParent(this.transform);

         

            // Each prefab must carry a PulledObject component, or Init fails here.
            PulledObject o = go.GetComponent<PulledObject>();

            o.Init(this);
            availableObjects.Add(o);

            spawnHeightOffset += 2f;
        }
    }

    public PulledObject CreateObject(Vector3 pos)
    {
        if (availableObjects.Count > 0)
        {
            var o = availableObjects[0];
            // Position is set before Activate so any effect started there begins at the target
            // spot.
            o.transform.position = pos;
            o.Activate();
            availableObjects.Remove(o);
            currentlyUsedObjects.Add(o);
            return o;
        }
        else
        {
            // The pool never grows, so callers get null once all size objects are in use.
            return null;
        }
    }

    public void PutObjectBack(PulledObject o)
    {
        currentlyUsedObjects.Remove(o);
        // Returned objects go to the end of the list while CreateObject takes from the front, so
        // free objects are reused in turn.
        availableObjects.Add(o);
    }
}
