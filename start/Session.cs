using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GameSparks.Core;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The engine's part: builds the scenes, runs the frames and carries out the typed commands
    /// (screen, press, type, swipe, tap, key, wait, quit).
    /// </summary>
    public class Session
    {
        public bool Ended => Engine.QuitRequested;

        /// <summary>Starts the player: the assets, the scene builders, then scene 0.</summary>
        public void Begin()
        {
            Engine.Reset();
            GameSparksServer.Reset();
            // A new start of the app: the store connection that IAPManager keeps in a static is gone.
            typeof(IAPManager).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Assets.Register();
            Engine.SceneBuilders[0] = Scene0.Build;
            Engine.SceneBuilders[1] = Scene1.Build;
            Engine.DoLoadScene(0);
        }

        public string Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "screen": return Screen();
                case "press": return Press(arg, words.Length > 2 && int.TryParse(words[2], out int nth) ? nth : 1);
                case "type": return Type(arg, words.Length > 2 ? words[2] : "");
                case "swipe": return Swipe(arg);
                case "tap": Gesture(Vector2.zero); return "";
                case "key":
                    if (!Enum.TryParse(arg, out KeyCode key)) return "unknown key: " + arg;
                    Input.PressKey(key);
                    Frames(1);
                    return "";
                case "wait":
                    Frames((int)Math.Round(float.Parse(arg ?? "1", CultureInfo.InvariantCulture) * 60));
                    return "";
                case "quit": Application.Quit(); return "";
                default: return "unknown command: " + words[0];
            }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Ended; i++) Engine.Step();
        }

        // ----- what is on screen -----

        static bool IsView(GameObject g) =>
            g.GetComponent<MBaseView>() != null || g.GetComponent<BasePopup>() != null || IsPopup(g);

        static bool IsPopup(GameObject g)
        {
            var parent = g.transform.parent;
            return g.GetComponent<BasePopup>() != null || parent != null && (parent.gameObject.tag == "PopupContainer" || parent.GetComponent<SyreToBanner>() != null);
        }

        static IEnumerable<GameObject> Views()
        {
            var all = Engine.ActiveObjects().Where(IsView).ToList();
            return all.Where(g => !IsPopup(g)).Concat(all.Where(IsPopup));
        }

        public string Screen()
        {
            var sb = new StringBuilder();
            foreach (var view in Views())
            {
                var kind = view.GetComponent<MBaseView>() ?? (Component)view.GetComponent<BasePopup>() ?? view.GetComponents<MonoBehaviour>().FirstOrDefault() ?? view.transform.parent?.GetComponent<SyreToBanner>();
                sb.AppendLine((IsPopup(view) ? "popup " : "") + (kind != null ? kind.GetType().Name : "") + " (" + view.name + ")");
                foreach (var c in Contents(view.transform))
                {
                    if (c is Text t) sb.AppendLine("  " + t.name + ": " + t.text.Replace("\n", " "));
                    else if (c is TextMesh m) sb.AppendLine("  " + m.name + ": " + m.text);
                    else if (c is InputField f) sb.AppendLine("  " + f.name + ": <" + f.text + ">");
                    else if (c is Button b) sb.AppendLine("  [" + b.name + (Clickable(b) ? "" : " off") + "]");
                }
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>Active texts, input fields and buttons under a view, not those of views inside it.</summary>
        static IEnumerable<Component> Contents(Transform t)
        {
            foreach (var c in t.gameObject.GetComponents<Component>())
                if ((c is Text || c is InputField || c is Button || c is TextMesh) && !(c is Behaviour b && !b.enabled)) yield return c;
            foreach (Transform child in t)
                if (child.gameObject.activeSelf && !IsView(child.gameObject))
                    foreach (var c in Contents(child)) yield return c;
        }

        static bool Clickable(Selectable s)
        {
            if (!s.interactable) return false;
            for (Transform t = s.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.interactable) return false;
            }
            return true;
        }

        /// <summary>
        /// The nth (from 1) active, interactable one named so; while a popup is open, only in the
        /// topmost popup, whose backdrop takes the touches (an info popup is a note without one).
        /// </summary>
        static T Find<T>(string name, int nth = 1) where T : Selectable
        {
            var views = Views().ToList();
            var top = views.LastOrDefault(v => IsPopup(v) && v.GetComponent<InfoPopup>() == null);
            return (top != null ? new List<GameObject> { top } : Enumerable.Reverse(views)).SelectMany(v => Contents(v.transform)).OfType<T>()
                .Where(s => s.name == name && Clickable(s)).ElementAtOrDefault(nth - 1);
        }

        /// <summary>Clicks the nth button of that name (rows of a list share their buttons' names).</summary>
        public string Press(string name, int nth = 1)
        {
            var button = Find<Button>(name, nth);
            if (button == null) return "no active button " + name;
            button.onClick.Invoke();
            return "";
        }

        public string Type(string name, string text)
        {
            var field = Find<InputField>(name);
            if (field == null) return "no active input field " + name;
            field.text = text;
            return "";
        }

        // ----- touches -----

        static readonly Vector2 ScreenCentre = new Vector2(540, 960);

        string Swipe(string direction)
        {
            Vector2 d;
            switch (direction)
            {
                case "up": d = new Vector2(0, 1); break;
                case "down": d = new Vector2(0, -1); break;
                case "left": d = new Vector2(-1, 0); break;
                case "right": d = new Vector2(1, 0); break;
                default: return "swipe up|down|left|right";
            }
            Gesture(d * 100f);
            return "";
        }

        /// <summary>A finger goes down, moves by step a frame over four frames and goes up; then a few frames run.</summary>
        void Gesture(Vector2 step)
        {
            var frames = new List<Touch?> { new Touch { position = ScreenCentre, phase = TouchPhase.Began } };
            for (int i = 1; i <= 4; i++)
                frames.Add(new Touch { position = ScreenCentre + step * i, phase = TouchPhase.Moved });
            frames.Add(new Touch { position = ScreenCentre + step * 4, phase = TouchPhase.Ended });
            Input.QueueTouches(frames);
            Frames(frames.Count + 2);
        }
    }
}
