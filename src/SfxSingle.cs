/*
 * Plays one AudioSource at a random pitch, either at once or after delay seconds of real time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SfxSingle : MonoBehaviour
{
    public E_SFX_Single sfxType;
    public AudioSource audioSource;

    public float minPith;
    public float maxPith;

    public float delay = 0;

    public void Play()
    {
        audioSource.pitch = UnityEngine.Random.Range(minPith, maxPith);
        // A delay of 0 or less plays in the same frame, without a coroutine.
        if (delay > 0)
        {            
            StartCoroutine("PlayDelayed");
        }
        else
        {
            audioSource.Play();
        }
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    IEnumerator PlayDelayed()
    {
        // Waits in real time so the delay still elapses when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(delay);

        audioSource.Play();
    }
}
