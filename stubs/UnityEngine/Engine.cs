// Stand-in for Unity's player loop: the scenes, the frame (Start, FixedUpdate, physics, Update,
// Invoke, coroutines, LateUpdate, Destroy), messages sent by reflection, and simulated time.
// The start program drives it: it registers scene builders and prefabs and calls Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        /// <summary>While true, new GameObjects are prefabs (assets): never awoken, updated or found.</summary>
        public static bool BuildingAsset;
        public static int FrameCount { get; private set; }
        public static readonly Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
        public static int CurrentScene { get; private set; } = -1;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static List<Component> pendingAwake;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static int? sceneToLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static readonly List<(int frame, Action action)> later = new List<(int, Action)>();
        /// <summary>Runs an outside service's callback in a later frame (the next one by default), after Update.</summary>
        public static void Later(Action a, float seconds = 0f) => later.Add((FrameCount + (int)(seconds * 60), a));

        class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>Clears every object and all engine state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); components.Clear(); later.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            pendingAwake = null; sceneToLoad = null; CurrentScene = -1; FrameCount = 0; QuitRequested = false; BuildingAsset = false;
            SceneBuilders.Clear();
            Time.Reset();
            lock (Debug.History) Debug.History.Clear();
            Random.Reseed();
            PlayerPrefs.Reload();
            Resources.Clear();
            Input.Clear();
            Animator.Clear();
            Physics2D.Clear();
            Physics2D.gravity = new Vector2(0, -9.81f);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed);

        /// <summary>The active objects of the scene and of DontDestroyOnLoad, depth first from the roots.</summary>
        public static IEnumerable<GameObject> ActiveObjects() =>
            objects.Where(g => !g.destroyed && g.transform.parent == null).ToList().SelectMany(Walk);
        static IEnumerable<GameObject> Walk(GameObject g) =>
            g.activeInHierarchy ? new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Walk(c.gameObject))) : Enumerable.Empty<GameObject>();

        internal static void Register(GameObject g)
        {
            if (g.isAsset) return;
            objects.Add(g);
            g.registered = true;
            foreach (var c in g.components) if (!c.registered) { c.registered = true; components.Add(c); }
            if (pendingAwake != null) pendingAwake.AddRange(g.components);
            foreach (Transform child in g.transform.children) Register(child.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.registered) return;
            c.registered = true;
            components.Add(c);
            if (pendingAwake != null) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>Builds a scene or a group of objects: Awake and OnEnable run after the builder, as on a scene load.</summary>
        public static void Build(Action builder)
        {
            var outer = pendingAwake;
            pendingAwake = new List<Component>();
            try { builder(); }
            finally
            {
                var list = pendingAwake;
                pendingAwake = outer;
                foreach (var c in list)
                    if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enabledState && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.enabledState = true;
                Call(c, "OnEnable");
                // OnBecameVisible is sent once, on the first enable of any Behaviour, with no
                // renderer or camera involved; Unity sends it only to scripts on objects that have
                // a renderer, when some camera starts to see that renderer.
                if (!b.becameVisible) { b.becameVisible = true; Call(c, "OnBecameVisible"); }
            }
        }

        static void Sleep(Component c)
        {
            if (c is Behaviour b && b.enabledState)
            {
                b.enabledState = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour m) StopCoroutines(m, x => true);
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.isAsset || pendingAwake != null && nowActive) return;
            foreach (var c in g.components.ToList())
                if (nowActive) Wake(c); else Sleep(c);
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void ParentChanged(GameObject g, bool wasActive)
        {
            if (wasActive != g.activeInHierarchy) ActivationChanged(g, !wasActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.isAsset || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null) return;
            if (g.transform.parent != null) { Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.dontDestroy = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj, bool callMessages = true)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                if (callMessages && g.activeInHierarchy) ActivationChanged(g, false);
                DestroyTree(g, callMessages);
                var t = g.transform;
                t.parentTransform?.children.Remove(t);
                t.parentTransform = null;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity does not allow
                // a Transform component to be destroyed and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject, callMessages); return; }
                if (callMessages) { Sleep(c); if (c.awoken) Call(c, "OnDestroy"); }
                c.gameObject.components.Remove(c);
                components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g, bool callMessages)
        {
            foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.gameObject, callMessages);
            foreach (var c in g.components.ToList())
            {
                if (c is MonoBehaviour m) StopCoroutines(m, x => true);
                invokes.RemoveAll(i => i.owner == c);
                if (callMessages && c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                components.Remove(c);
            }
            g.destroyed = true;
            objects.Remove(g);
        }

        public static void LoadScene(int index) => sceneToLoad = index;

        /// <summary>Unloads the current scene (all but DontDestroyOnLoad objects) and builds scene i.</summary>
        public static void DoLoadScene(int index)
        {
            sceneToLoad = null;
            foreach (var g in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList())
                DestroyNow(g);
            if (!SceneBuilders.TryGetValue(index, out var builder))
                throw new InvalidOperationException("Scene " + index + " has no builder.");
            CurrentScene = index;
            Build(builder);
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                if (c.isActiveAndEnabled) Call(c, "OnLevelWasLoaded", index);
        }

        // ----- frame -----

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here, with that frame's
            // deltaTime, and are skipped while timeScale is 0; Unity instead runs them zero or
            // more times per frame, each time on its fixed timestep.
            if (Time.timeScale > 0f)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            RunStarts();
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            foreach (var a in later.Where(l => l.frame < FrameCount).ToList())
            {
                later.Remove(a);
                try { a.action(); } catch (Exception e) { LogException(e); }
            }
            Broadcast("LateUpdate");
            Animator.RunEvents();
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (sceneToLoad != null) DoLoadScene(sceneToLoad.Value);
            Input.EndFrame();
        }

        static void RunStarts()
        {
            foreach (var c in components.OfType<MonoBehaviour>().Where(c => !c.started && c.awoken).ToList())
            {
                if (c.destroyed || !c.isActiveAndEnabled) continue;
                c.started = true;
                object r = Call(c, "Start");
                if (r is IEnumerator e) StartCoroutine(c, e, null);
            }
        }

        static void Broadcast(string message)
        {
            foreach (var c in components.OfType<MonoBehaviour>().Where(c => c.started && FindMethod(c.GetType(), message) != null).ToList())
                if (!c.destroyed && c.isActiveAndEnabled) Call(c, message);
        }

        /// <summary>Sends a message to every active MonoBehaviour of the object that has the method.</summary>
        internal static void SendMessage(GameObject g, string message, params object[] args)
        {
            // A message that no component has a method for is dropped silently in this stub; with
            // its default options, Unity's SendMessage logs an error when it finds no receiver.
            foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                if (!c.destroyed && g.activeInHierarchy) Call(c, message, args);
        }

        /// <summary>Sends an application message (OnApplicationPause, ...) to every active MonoBehaviour.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                if (!c.destroyed && c.isActiveAndEnabled) Call(c, message, args);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && !x.IsAbstract);
                return methods[(type, name)] = m;
            }
        }

        internal static object Call(Component c, string message, params object[] args)
        {
            var m = FindMethod(c.GetType(), message);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] a = ps.Length == 0 ? null : ps.Select((p, i) => args != null && i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try { return m.Invoke(c, a); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return null;
        }

        public static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        // ----- coroutines -----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.lastFrame == FrameCount) continue;
                if (c.waitFor is Coroutine other && !other.done) continue;
                if (c.waitFor is IEnumerator custom && custom.MoveNext()) continue;
                if (c.waitFor is AsyncOperation op && !op.isDone) continue;
                if (c.resumeAt > Time.time) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = FrameCount;
            c.waitFor = null;
            c.resumeAt = 0;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; c.stack.Clear(); }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; return;
                    case CustomYieldInstruction ci: c.waitFor = ci; if (ci.keepWaiting) return; break;
                    case Coroutine other: c.waitFor = other; if (!other.done) return; break;
                    case AsyncOperation op: c.waitFor = op; if (!op.isDone) return; break;
                    case IEnumerator nested: c.stack.Push(nested); break;
                    default: return;
                }
                c.waitFor = null;
            }
        }

        // ----- Invoke -----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && i.method == method);

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (i.owner == null) invokes.Remove(i);
                else Call(i.owner, i.method);
            }
        }
    }
}
