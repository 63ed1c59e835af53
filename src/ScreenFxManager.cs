/*
 * Pools screen blood effects. Playing moves the first available effect into the used list, and the
 * effect's done callback moves it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenFxManager : MonoBehaviour
{
    public List<ScreenBloodFx> availableBloodFx = new List<ScreenBloodFx>();
    public List<ScreenBloodFx> usedBloodFx = new List<ScreenBloodFx>();

    public void PlayScreenBloodFx()
    {
        // When none are available the request is dropped, so no effect is restarted in the middle
        // of its animation.
        if (availableBloodFx.Count > 0)
        {
            ScreenBloodFx fx = availableBloodFx[0];
            availableBloodFx.Remove(fx);
            usedBloodFx.Add(fx);
            fx.Play();
        }
    }

    public void OnBloodFxDone(ScreenBloodFx fx)
    {
        usedBloodFx.Remove(fx);
        availableBloodFx.Add(fx);
    }
}
