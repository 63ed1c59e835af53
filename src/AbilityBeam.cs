/*
 * Active ability that shows a beam object and, while the ability is active, moves it each frame to
 * the head pivot of the most recently created skin avatar. That pivot arrives through
 * skin-creation messages. Activation starts a five-second coroutine that deactivates the ability.
 * Deactivation and a forced clear both stop that coroutine and hide the beam.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbilityBeam : BaseActiveAbility
{
    private Transform skinHeadPivot;

    public GameObject beamObject;
    public override void Awake()
    {
        QuickCall<OnNewSkinCreated>.RegisterListener(OnSkinChanged);
        base.Awake();
    }

    public override void Activate()
    {
        base.Activate();
        
        beamObject.SetActive(true);
        // Stopping by name before starting restarts the five-second countdown, so repeated
        // activations never leave two timers running.
        StopCoroutine("DisableDelayed");
        StartCoroutine("DisableDelayed");
    }

    private void Update()
    {
        if (IsActivated())
        {
            beamObject.transform.position = skinHeadPivot.transform.position;
        }
    }

    private void OnSkinChanged(OnNewSkinCreated o)
    {
        // A null pivot is only logged and stays stored.
        skinHeadPivot = o.referenceHolder.headPivot;
        if (skinHeadPivot == null)
        {
            Debug.LogError("Cant locate head bone!");
        }
    }
    

    IEnumerator DisableDelayed()
    {
        yield return new WaitForSeconds(5f);
        Deactivate();
    }

    public override void OnDeactivated()
    {
        StopCoroutine("DisableDelayed");
        beamObject.SetActive(false);
    }

    public override void ForceDeactivateAndClear()
    {
        StopCoroutine("DisableDelayed");
        beamObject.SetActive(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        QuickCall<OnNewSkinCreated>.RemoveListner(OnSkinChanged);
    }
}
