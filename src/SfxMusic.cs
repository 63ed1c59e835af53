/*
 * Holds one music track tagged by type and skin. Play starts the source and fades its volume up to
 * targetVolume. Stop fades to zero and then stops the source. Each fade takes 0.3 seconds of
 * scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SfxMusic : MonoBehaviour
{
    public MusicClipType type;
    public SkinCode forSkin;
    public AudioSource source;
    public float targetVolume = 1f;

    public void Play()
    {
        source.Play();

        // Stopping by name first keeps two fades from fighting over the volume.
        StopCoroutine("ChangeVolumeOverTime");
        StartCoroutine("ChangeVolumeOverTime", targetVolume);
    }

    public void Stop()
    {
        StopCoroutine("ChangeVolumeOverTime");
        StartCoroutine("ChangeVolumeOverTime", 0f);
    }

    IEnumerator ChangeVolumeOverTime(float volumeTarget)
    {
        float startTime = Time.time;
        float overTime = 0.3f;
        float startVolume = source.volume;

        while (Time.time < startTime + overTime)
        {
            // The fraction runs from 0 to 1 over overTime; e.g. 0.15 s into a fade from 0 to 1,
            // the volume is 0.5.
            source.volume = Mathf.Lerp(startVolume, volumeTarget, (Time.time - startTime) / overTime);

            yield return null;
        }

        source.volume = volumeTarget;

        if (volumeTarget == 0f)
        {
            source.Stop();
        }
    }
}
