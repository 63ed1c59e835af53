/*
 * Tracks session time from the balance settings and turns it into a 0-to-1 progression that is
 * pushed to every IProgressionObject component on progressionObjects. StartGameProgression resets
 * the values, pushes them once and starts a one-second repeating counter. Each tick increments the
 * time, clamps it to topSesionTime and divides to get the progression. Pausing leaves the repeat
 * running but skips its ticks. A reload message stops the counter and resets the values without
 * pushing them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameProgression : MonoBehaviour
{
    public GameObject[] progressionObjects;
    private readonly List<IProgressionObject> _componentsToUpdate = new List<IProgressionObject>();
    private int _currentSesionTime;
    private float _currentProgression;
    private bool _isProgressionPaused;

    private void Awake()
    {
        // Requires GameData's currentBalance to be set before this Awake runs.
        _currentSesionTime = MSingleton<GameData>.Instance.currentBalance.sesionTimeAtStart;

        foreach (GameObject o in progressionObjects)
        {
            IProgressionObject[] components = o.GetComponents<IProgressionObject>();

            if (components != null)
            {
                _componentsToUpdate.AddRange(components);
            }
            else
            {
                Debug.LogError(string.Format("GameObject: {0}, doesn't implemnent IProgressionObject", o.name));
            }
        }

        QuickCall<ReloadGameMessage>.RegisterListener(OnRealoadGame);
    }

    private void OnRealoadGame(ReloadGameMessage obj)
    {
        _currentSesionTime = MSingleton<GameData>.Instance.currentBalance.sesionTimeAtStart;
        _currentProgression = 0.0f;
        CancelInvoke("SesionTimeCounter");
        _isProgressionPaused = false;
    }

    public void StartGameProgression()
    {
        _currentProgression = 0.0f;
        _currentSesionTime = MSingleton<GameData>.Instance.currentBalance.sesionTimeAtStart;
        UpdateProgressionObjects();
        CancelInvoke("SesionTimeCounter");
        // Cancelling first keeps repeated starts from stacking two counters; the zero delay makes
        // the first tick come without waiting a second.
        InvokeRepeating("SesionTimeCounter", 0f, 1.0f);
    }

    private void SesionTimeCounter()
    {
        if (_isProgressionPaused)
        {
            return;
        }

        _currentSesionTime++;
        _currentSesionTime = Mathf.Clamp(_currentSesionTime, 0, MSingleton<GameData>.Instance.currentBalance.topSesionTime);
        // The float casts avoid integer division. Example: with topSesionTime 120 and the time at
        // 30, the progression is 0.25.
        _currentProgression = (float)_currentSesionTime / (float)MSingleton<GameData>.Instance.currentBalance.topSesionTime;
        UpdateProgressionObjects();
    }

    private void UpdateProgressionObjects()
    {
        foreach (IProgressionObject o in _componentsToUpdate)
        {
            o.ApplyProgression(_currentProgression, _currentSesionTime);
        }
    }

    public void PauseProgression()
    {
        _isProgressionPaused = true;
    }

    public void ResumeProgression()
    {
        _isProgressionPaused = false;
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnRealoadGame);
    }
}
