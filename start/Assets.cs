/*
 * Registers what the game loads from Resources under path names: two named fonts, the promo banner
 * prefab and its sprite, and the sound manager prefab, then lets Scene1 add the run's assets.
 * Prefabs are passed to Ui.Prefab as builder methods rather than built objects. The sound builder
 * walks every value of each sound enum, so each enum member gets its own child and clips named
 * after it, and a new member gets a sound with no change here. Sfx, Source and Clip are the shared
 * helpers: a component on a new child, an audio source, and a blank named clip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// What the project's Resources folders hold besides text files: prefabs, sprites and fonts
    /// (blank placeholders), registered under their paths.
    /// </summary>
    public static class Assets
    {
        public static void Register()
        {
            Resources.Register("Default", new Font { name = "Default" });
            Resources.Register("RexFont", new Font { name = "RexFont" });
            // The builder method itself is handed over, not an object built here.
            Resources.Register("SyreTo", Ui.Prefab(SyreTo));
            Resources.Register("SyreTo/promo", Ui.Sprite("promo"));
            Resources.Register("Prefabs/SoundManager", Ui.Prefab(Sounds));
            Scene1.RegisterRunAssets();
        }

        /// <summary>The promo banner: the manager, its settings and progress, and the banner view.</summary>
        static GameObject SyreTo()
        {
            var root = Ui.Obj("SyreTo");
            // The manager gets references to three sibling components on the same root; the banner
            // is also kept in a local so its view can be wired below.
            var manager = root.AddComponent<SyreToManager>();
            manager.adsSettingManager = root.AddComponent<SyreToRemoteSettingsManager>();
            manager.progressManager = root.AddComponent<SyreToProgressManager>();
            var banner = manager.adsBannerManager = root.AddComponent<SyreToBanner>();
            // The image and both buttons sit under the container, and each button is given its
            // handler by method name.
            banner.bannerContainer = Ui.Obj("PromoBanner", root.transform).transform;
            banner.bannerImage = Ui.Image(banner.bannerContainer, "BannerImage");
            banner.bannerButton = Ui.Button(banner.bannerContainer, null, "ClickBannerAction");
            banner.exitButton = Ui.Button(banner.bannerContainer, null, "ExitAction");
            return root;
        }

        /// <summary>
        /// The sound manager: one child per sound the code plays, each with its source and blank
        /// clips, named so that a play logs "sound: CLIP on KIND".
        /// </summary>
        static GameObject Sounds()
        {
            var root = Ui.Obj("SoundManager");
            var sounds = root.AddComponent<SoundManager>();
            // One Voice child holds a single source and one clip per E_SfxVoiceType value, each
            // clip named after its value, for example StartGame_1.
            var voice = sounds.rexVoice = Sfx<SfxVoice>(root, "Voice");
            voice.source = Source(voice.gameObject);
            foreach (E_SfxVoiceType t in Enum.GetValues(typeof(E_SfxVoiceType)))
                voice.clips.Add(new VoiceData { type = t, clip = Clip(t.ToString()) });
            var coins = sounds.coinSequence = Sfx<SfxCoinSequence>(root, "Coins");
            // Three non-looping coin sources share the Coins child, with clips named Coin_1,
            // Coin_2 and Coin_3.
            coins.sources = new[] { Source(coins.gameObject, "Coin_1"), Source(coins.gameObject, "Coin_2"), Source(coins.gameObject, "Coin_3") };
            foreach (E_SFX_Seqence t in Enum.GetValues(typeof(E_SFX_Seqence)))
            {
                // One Sequence child per E_SFX_Seqence value, with three clips named after the
                // value plus _1, _2 and _3; both pitch bounds are pinned to 1.
                var s = Sfx<SfxSeqence>(root, "Sequence");
                s.seqenceType = t;
                s.audioSource = Source(s.gameObject);
                s.seqenceClips = new[] { Clip(t + "_1"), Clip(t + "_2"), Clip(t + "_3") };
                s.minPith = s.maxPith = 1f;
                sounds.sfxSeqences.Add(s);
            }
            foreach (E_SFX_Single t in Enum.GetValues(typeof(E_SFX_Single)))
            {
                var s = Sfx<SfxSingle>(root, "Single");
                s.sfxType = t;
                // The source's clip is named after the value, and only a value whose name ends in
                // "Loop" gets a looping source.
                s.audioSource = Source(s.gameObject, t.ToString(), t.ToString().EndsWith("Loop"));
                s.minPith = s.maxPith = 1f;
                sounds.sfxSinleSounds.Add(s);
            }
            foreach (E_SfxRandomType t in Enum.GetValues(typeof(E_SfxRandomType)))
            {
                var s = Sfx<SfxRandom>(root, "Random");
                s.sfxRandomType = t;
                s.audioSource = Source(s.gameObject);
                // Each random sound gets two clips, named after the value plus _1 and _2.
                s.clips = new[] { Clip(t + "_1"), Clip(t + "_2") };
                s.minPith = s.maxPith = 1f;
                sounds.sfxRandomSounds.Add(s);
            }
            // The default skin gets one music entry per MusicClipType; every other skin then adds
            // only a GamePlay entry.
            foreach (MusicClipType t in Enum.GetValues(typeof(MusicClipType)))
                sounds.sfxMusic.Add(Music(root, t, SkinCode._SKIN_DEFAULT));
            // Each skin has its own run music.
            foreach (SkinCode skin in Enum.GetValues(typeof(SkinCode)))
                if (skin != SkinCode._SKIN_DEFAULT) sounds.sfxMusic.Add(Music(root, MusicClipType.GamePlay, skin));
            return root;
        }

        static SfxMusic Music(GameObject root, MusicClipType type, SkinCode skin)
        {
            var m = Sfx<SfxMusic>(root, "Music");
            m.type = type;
            m.forSkin = skin;
            // For the default skin the clip is named after the type, such as "GamePlay"; for
            // another skin it is the type, a space and the skin name. Music sources loop.
            m.source = Source(m.gameObject, skin == SkinCode._SKIN_DEFAULT ? type.ToString() : type + " " + skin, true);
            return m;
        }

        /// <summary>
        /// Adds T on a new child named kind under root, so every sound of one sort shares that
        /// child name.
        /// </summary>
        static T Sfx<T>(GameObject root, string kind) where T : Component => Ui.Add<T>(kind, root.transform);

        /// <summary>
        /// With no clip name the source is left without a clip, as for the voice and sequence
        /// sources, whose clips are kept in lists instead.
        /// </summary>
        static AudioSource Source(GameObject g, string clip = null, bool loop = false)
        {
            var s = g.AddComponent<AudioSource>();
            s.clip = clip == null ? null : Clip(clip);
            s.loop = loop;
            return s;
        }

        /// <summary>
        /// The clip carries only its name and holds no audio.
        /// </summary>
        static AudioClip Clip(string name) => new AudioClip { name = name };
    }
}
