// Stand-in for Unity's built-in components (UnityEngine): Animator, audio, camera, particles,
// renderers and assets. Nothing is drawn or heard: each records what it is asked, art and sound
// are blank placeholders that carry a name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture?.name ?? "sprite" };
    }
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public enum TextureFormat { DXT1 = 10 }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }
    }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class TextMesh : Component { public string text; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        bool playing;
        float endsAt;
        /// <summary>A blank clip lasts one second of real time, unless it loops.</summary>
        public bool isPlaying => playing && (loop || Time.realtimeSinceStartup < endsAt);
        /// <summary>Plays are logged ("sound: clip on object"), as the only trace of sound here.</summary>
        public void Play()
        {
            playing = gameObject.activeInHierarchy && enabled;
            endsAt = Time.realtimeSinceStartup + 1f;
            if (playing && !AudioListener.pause) Debug.Log("sound: " + (clip != null ? clip.name : "(no clip)") + " on " + name);
        }
        public void Play(ulong delay) => Play();
        public void Pause() => playing = false;
        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get => emissionEnabled; set => emissionEnabled = value; }
        internal bool emissionEnabled = true;
        internal float rate;
        internal Burst[] bursts = new Burst[0];

        /// <summary>Plays are logged ("particles: object burst count"), as the only trace of particles here.</summary>
        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            Debug.Log("particles: " + name + " burst " + bursts.Sum(b => b.maxCount));
        }
        public void Stop(bool withChildren = true) => isPlaying = false;
        public bool IsAlive(bool withChildren = true) => isPlaying;
        public EmissionModule emission => new EmissionModule(this);

        public struct Burst
        {
            public float time; public short minCount, maxCount; public int cycleCount; public float repeatInterval;
            public Burst(float time, short minCount, short maxCount, int cycleCount, float repeatInterval)
            { this.time = time; this.minCount = minCount; this.maxCount = maxCount; this.cycleCount = cycleCount; this.repeatInterval = repeatInterval; }
        }
        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float v) => new MinMaxCurve { constant = v };
        }
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value.constant; }
            public void SetBursts(Burst[] bursts) => system.bursts = bursts;
        }
    }

    /// <summary>
    /// Plays states and triggers; ints and bools have no effect here. Animation events are
    /// registered per state (AddEvent, as a clip's events): playing that state or its trigger
    /// sends the message to the object after the delay, in real time.
    /// </summary>
    public class Animator : Behaviour
    {
        [Serializable]
        public class StateEvent { public string state; public string message; public float delay; }

        [SerializeField] List<StateEvent> events = new List<StateEvent>();
        /// <summary>The state played when the animator is enabled, as a controller's entry state.</summary>
        public string defaultState;
        static readonly List<(Animator animator, StateEvent e, float at)> pending = new List<(Animator, StateEvent, float)>();

        public bool isInitialized => gameObject.activeInHierarchy;

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(defaultState)) Play(defaultState);
        }

        public void AddEvent(string state, string message, float delay = 0f) =>
            events.Add(new StateEvent { state = state, message = message, delay = delay });

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            if (!gameObject.activeInHierarchy) return;
            pending.RemoveAll(p => p.animator == this);
            Fire(stateName);
        }

        void Fire(string name)
        {
            foreach (var e in events.Where(e => e.state == name))
                pending.Add((this, e, Time.realtimeSinceStartup + e.delay));
        }

        public void SetTrigger(string name) { if (gameObject.activeInHierarchy) Fire(name); }
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }

        internal static void RunEvents()
        {
            foreach (var p in pending.Where(p => p.at <= Time.realtimeSinceStartup).ToList())
            {
                pending.Remove(p);
                if (p.animator != null && p.animator.gameObject.activeInHierarchy)
                    Engine.SendMessage(p.animator.gameObject, p.e.message);
            }
        }
        internal static void Clear() => pending.Clear();
    }

    /// <summary>Never updates: each key keeps the default the caller gives.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated { add { } remove { } }
        public static bool GetBool(string key, bool defaultValue = false) => defaultValue;
        public static string GetString(string key, string defaultValue = "") => defaultValue;
    }

    /// <summary>There is no network: every request ends at once with an error.</summary>
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url) { }
        public string error => "no network";
        public string text => "";
        public void LoadImageIntoTexture(Texture2D tex) { }
        public override bool keepWaiting => false;
    }
}
