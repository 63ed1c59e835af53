/*
 * Each Play call plays the next clip in order through one AudioSource after delay seconds,
 * wrapping to the start. A positive reset time sends the sequence back to the first clip if no
 * further Play call arrives within it. Pitch and volume are set when Play is called, not when the
 * clip starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SfxSeqence : MonoBehaviour
{
    public E_SFX_Seqence seqenceType;
    public AudioSource audioSource;
    public AudioClip[] seqenceClips;
    public int currentClip;
    public Coroutine currentCoroutine;
    public float minPith;
    public float maxPith;
    public float delay;
    public float volumeOveride = 1f;

    public void Play(float resetSeqenceAfter)
    {
        audioSource.pitch = UnityEngine.Random.Range(minPith, maxPith);
        audioSource.volume = volumeOveride;

        // A new call cancels the pending clip and reset, so calls closer together than delay only
        // play the latest one.
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = StartCoroutine(ResetDelayed(resetSeqenceAfter));
    }

    private IEnumerator ResetDelayed(float resetSeqenceAfter)
    {
        yield return new WaitForSeconds(delay);

        // Wraps before indexing; e.g. with 3 clips and no reset, successive calls play 0, 1, 2, 0.
        if (currentClip == seqenceClips.Length)
        {
            currentClip = 0;
        }

        audioSource.clip = seqenceClips[currentClip];
        audioSource.Play();
        currentClip++;
        
        if (resetSeqenceAfter > 0)
        {
            yield return new WaitForSeconds(resetSeqenceAfter);
            currentClip = 0;
        }

        currentCoroutine = null;
    }
}
