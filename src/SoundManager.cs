/*
 * Central audio hub reached through a lazily created singleton. The first access to Instance
 * instantiates a prefab from Resources, and its Awake registers the instance, keeps it across
 * scenes and restores the saved mute state. Callers name a sound by its enum type; the hub finds
 * it in the inspector lists and hands the call to the matching Sfx component. Music is chosen per
 * skin, falling back to the default skin, and one track plays at a time. Master volume changes
 * fade over 0.7 seconds of real time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public SfxVoice rexVoice;
    public SfxCoinSequence coinSequence;
    public List<SfxSeqence> sfxSeqences = new List<SfxSeqence>();
    public List<SfxSingle> sfxSinleSounds = new List<SfxSingle>();
    public List<SfxRandom> sfxRandomSounds = new List<SfxRandom>();
    public List<SfxMusic> sfxMusic = new List<SfxMusic>();
    SfxMusic _currentMusic;
    public int currentAmbientID = -1;

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The spawned prefab's Awake sets instance during Instantiate, so the same call
                // returns it.
                Instantiate(Resources.Load("Prefabs/SoundManager"), Vector3.zero, Quaternion.identity);
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            InitSoundManager();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Any later copy is destroyed, so the first manager stays the only one.
            Destroy(gameObject);
        }
    }

    public static bool OnOffSounds()
    {
        // Toggles the global pause, saves it and returns true when sound is now off.
        AudioListener.pause = !AudioListener.pause;
        PlayerPrefs.SetInt("soundPause", AudioListener.pause ? 1 : 0);
        return AudioListener.pause;
    }

    public static bool IsSoundOn()
    {
        return !AudioListener.pause;
    }

    void InitSoundManager()
    {
        AudioListener.pause = PlayerPrefs.GetInt("soundPause", 0) == 1 ? true : false;
        // Writes the value back so the key exists from the first launch on.
        PlayerPrefs.SetInt("soundPause", AudioListener.pause == true ? 1 : 0);

        if (!AudioListener.pause)
        {
            // Starting at 0 and fading to 1 brings sound in gradually at launch; when paused, the
            // volume is left as it is.
            AudioListener.volume = 0f;
            SetMasterVolume(1f);
        }
    }

    public void PlayMusic(MusicClipType type)
    {
        var currentSkinId = MSingleton<GameData>.Instance.skinManagement.currentSkinID;
        // Matches the skin by comparing the enum's name with the stored skin id string.
        var music = sfxMusic.SingleOrDefault(o => o.type == type && o.forSkin.ToString() == currentSkinId);

        if(music == null)
        {
            music = sfxMusic.SingleOrDefault(o => o.type == type && o.forSkin == SkinCode._SKIN_DEFAULT);
        }

        if (music != null)
        {
            if(_currentMusic != null)
            {
                // Returning on a matching type keeps the current track running, even if another
                // skin's variant was found.
                if(music.type == _currentMusic.type)
                {
                    return;
                }

                _currentMusic.Stop();
            }

            // Remembered so SwitchAmbient can step on from this entry.
            currentAmbientID = sfxMusic.IndexOf(music);

            _currentMusic = music;
            _currentMusic.Play();
        }
    }

    public void SwitchAmbient()
    {
        // Steps to the next list entry, wrapping to 0; e.g. with 4 entries, index 3 goes to 0.
        // PlayMusic then plays that type for the current skin, and does nothing if the type
        // matches the current track.
        currentAmbientID++;

        if (currentAmbientID >= sfxMusic.Count)
        { currentAmbientID = 0;}

        PlayMusic(sfxMusic[currentAmbientID].type);
    }

    public void StopCurrentAmbient()
    {
        if (_currentMusic)
        {
            _currentMusic.Stop();
            _currentMusic = null;
        }
    }

    public void PlaySfxSeqence(E_SFX_Seqence seqenceType, float resetSeqenceAfter = 0)
    {
        var seqence = sfxSeqences.SingleOrDefault(o => o.seqenceType == seqenceType);

        if (seqence != null)
        {
            seqence.Play(resetSeqenceAfter);
        }
    }

    public void PlayVoice(E_SfxVoiceType type, float delay = 0f, float volume = 1f, bool forcePlaying = true)
    {
        rexVoice.Play(type, delay, volume, forcePlaying);
    }

    public void PlaySingleSfx(E_SFX_Single type)
    {
        var sfx = sfxSinleSounds.SingleOrDefault(o => o.sfxType == type);
        if (sfx != null)
        {
            sfx.Play();
        }
        else
        {
            Debug.LogError("Cant find the single sount : " + type);
        }
    }

    public void PlaySingleSfx(E_SFX_Single type, float delay)
    {
        var sfx = sfxSinleSounds.SingleOrDefault(o => o.sfxType == type);
        if (sfx != null)
        {
            // The delay is stored on the component, so later plays through the other overload keep
            // using it.
            sfx.delay = delay;
            sfx.Play();
        }
        else
        {
            Debug.LogError("Cant find the single sount : " + type);
        }
    }

    public void PauseSingleFx(E_SFX_Single type)
    {
        var sfx = sfxSinleSounds.SingleOrDefault(o => o.sfxType == type);
        if (sfx != null)
        {
            sfx.Pause();
        }
        else
        {
            Debug.LogError("Cant find the single sount : " + type);
        }
    }

    public void PlayRandomSfx(E_SfxRandomType type)
    {
        var sfx = sfxRandomSounds.SingleOrDefault(o => o.sfxRandomType == type);
        if (sfx != null)
        {
            sfx.Play();
        }
    }

    public void SetMasterVolume(float target)
    {
        StopCoroutine("SetMasterVolumeCorutine");
        StartCoroutine("SetMasterVolumeCorutine", target);
    }

    IEnumerator SetMasterVolumeCorutine(float target)
    {
        // Uses real time so fades run even when timeScale is 0; e.g. 0.35 s into a fade from 0 to
        // 1, the volume is 0.5.
        float startTime = Time.realtimeSinceStartup;
        float startValue = AudioListener.volume;
        float overTime = 0.7f;

        while (Time.realtimeSinceStartup < startTime + overTime)
        {
            AudioListener.volume = Mathf.Lerp(startValue, target, (Time.realtimeSinceStartup - startTime) / overTime);

            yield return null;
        }

        AudioListener.volume = target;
    }
}
