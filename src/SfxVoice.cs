/*
 * VoiceData pairs a voice type with a clip. SfxVoice plays the clip for a requested type through a
 * single source, optionally after a delay and at a given volume. Unless forced, a request is
 * dropped while the source is already playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class VoiceData
{
    public E_SfxVoiceType type;
    public AudioClip clip;
}
public class SfxVoice : MonoBehaviour
{
    public AudioSource source;
    public List<VoiceData> clips = new List<VoiceData>();

    public void Play(E_SfxVoiceType type, float delay, float volume, bool force)
    {
        if (!force && source.isPlaying)
        {
            return;
        }

        // The busy check runs only at request time, not again after the delay.
        if (delay > 0)
        {
            StartCoroutine(PlayeDeleyed(type, delay, volume));
            return;
        }

        // SingleOrDefault throws if two entries share a type; when none match it yields null and
        // nothing plays.
        var voiceData = clips.SingleOrDefault(o => o.type == type);

        if (voiceData != null)
        {
            source.clip = voiceData.clip;
            source.volume = volume;
            source.Play(0);
        }
    }

    IEnumerator PlayeDeleyed(E_SfxVoiceType type, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);

        var voiceData = clips.SingleOrDefault(o => o.type == type);

        if (voiceData != null)
        {
            source.clip = voiceData.clip;
            source.volume = volume;
            source.Play(0);
        }
    }
}
