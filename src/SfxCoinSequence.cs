/*
 * Each Play call plays the next audio source in order, wrapping to the first after the last. If a
 * positive reset delay passes with no further Play call, the sequence returns to the first source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SfxCoinSequence : MonoBehaviour
{
    public AudioSource[] sources;
    public int currentSource;
    public Coroutine currentCoroutine;

    public void Play(float resetSeqenceAfter)
    {
        if (currentCoroutine != null)
        {
            // Cancelling the pending reset lets rapid calls keep advancing through the sequence.
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = StartCoroutine(ResetDelayed(resetSeqenceAfter));
    }

    private IEnumerator ResetDelayed(float resetSeqenceAfter)
    {
        // The wrap check comes before indexing, so currentSource may equal Length between calls.
        if (currentSource == sources.Length)
        {
            currentSource = 0;
        }

        sources[currentSource].Play();
        currentSource++;
        yield return new WaitForSeconds(0f);

        if (resetSeqenceAfter > 0)
        {
            yield return new WaitForSeconds(resetSeqenceAfter);
            currentSource = 0;
        }

        currentCoroutine = null;
    }
}
