// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): texts, images,
// buttons and input fields that hold their values; nothing is drawn. A button's inspector calls
// (persistent calls) are kept and copied with the object, as Unity's serializer does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        public void RemoveAllListeners() => listeners.Clear();
        [NonSerialized] protected List<UnityAction> listeners = new List<UnityAction>();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>An inspector call: the target's method, with an optional argument of its parameter's type.</summary>
        public void AddPersistentListener(Object target, string methodName, string argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        public void Invoke()
        {
            foreach (var call in persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                MethodInfo m = call.target.GetType().GetMethod(call.methodName, BindingFlags.Instance | BindingFlags.Public);
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(call.argument, ps[0].ParameterType) };
                try { m.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
            }
            foreach (var l in listeners.ToArray())
            {
                try { l(); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        static object Convert(string arg, Type t) =>
            t.IsEnum ? Enum.Parse(t, arg) : t == typeof(string) ? arg : System.Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }
    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string value = "";
        /// <summary>Stores "" for null, as the engine does.</summary>
        public string text { get => value; set => this.value = value ?? ""; }
        public Font font;
        public int fontSize = 14;
        public int resizeTextMaxSize = 40;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// Unlike Unity, whose Selectable.image is its target graphic cast to Image, this stub
        /// looks up an Image component on the same object, so it is null when the graphic sits
        /// elsewhere.
        /// </summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// A plain field: setting it raises no event, unlike Unity's InputField, whose text setter
        /// calls onValueChanged.
        /// </summary>
        public string text = "";
    }
}
