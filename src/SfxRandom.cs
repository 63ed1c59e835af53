/*
 * Plays a randomly chosen clip at a random pitch between minPith and maxPith at a fixed volume. It
 * ignores calls while a clip is still playing.
 */
using System;
using UnityEngine;

public class SfxRandom : MonoBehaviour
{
    public E_SfxRandomType sfxRandomType;
    public AudioSource audioSource;
    public AudioClip[] clips;

    public float minPith;
    public float maxPith;
    public float volumeOveride = 1f;

    public void Play()
    {
        if (audioSource.isPlaying)
        {
            return;
        }

        audioSource.pitch = UnityEngine.Random.Range(minPith, maxPith);
        audioSource.volume = volumeOveride;
        // Integer Range excludes clips.Length, so every clip can be picked.
        audioSource.clip = clips[UnityEngine.Random.Range(0, clips.Length)];
        audioSource.Play();
    }
}
