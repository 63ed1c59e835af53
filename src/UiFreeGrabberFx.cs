/*
 * Moves its object from a start transform to an end transform over 0.3 seconds, then destroys
 * itself and runs the callback. Init must be called to start the move. A reload message destroys
 * the object mid-flight, and then the callback never runs.
 */
using System;
using System.Collections;
using UnityEngine;

public class UiFreeGrabberFx : MonoBehaviour
{
    private Transform _startPoint;
    private Transform _endPoint;
    private Action _onAnimationDone;
    private float _animationTime = 0.3f;
    
    public void Init(Transform startPoint, Transform endPoint, Action callback)
    {
        _startPoint = startPoint;
        _endPoint = endPoint;
        _onAnimationDone = callback;
        StartCoroutine(AnimateObject());

        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGameMessage);
    }

    private void OnReloadGameMessage(ReloadGameMessage o)
    {
        Destroy(gameObject);
    }

    private IEnumerator AnimateObject()
    {
        float startTime = Time.time;

        while (Time.time < startTime + _animationTime)
        {
            // The endpoints are read every frame, so moving targets are followed; the fraction
            // rises from 0 toward 1, for example 0.5 at 0.15 s.
            transform.position = Vector3.Lerp(_startPoint.position, _endPoint.position, (Time.time - startTime) / (_animationTime));
            yield return null;
        }

        transform.position = _endPoint.position;
        // Destroy takes effect at the end of the frame, so the callback below still runs.
        Destroy(this.gameObject);

        if (_onAnimationDone != null)
        {
            _onAnimationDone();
        }
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGameMessage);
    }
}
