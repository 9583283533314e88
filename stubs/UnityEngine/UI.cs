// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems), UnityEngine.Events and
// the Input System package (UnityEngine.InputSystem). InputAction.Press and InputAction.Hold are
// stand-in only, for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour { }

    /// <summary>
    /// Has no onClick event here, unlike Unity's Button.
    /// </summary>
    public class Button : Selectable { }

    public class Image : MonoBehaviour
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    /// <summary>Its value stays within minValue..maxValue.</summary>
    public class Slider : Selectable
    {
        float min, max = 1, current;
        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Mathf.Clamp(value, min, max); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        /// <summary>
        /// Only stores the object here; Unity's call also sends deselect and select events to the
        /// old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void OnEnable() => current = this;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap { name = name };
            maps.Add(map);
            return map;
        }

        /// <summary>
        /// Matches the name exactly here, while Unity's lookup ignores case and also accepts the
        /// map's ID.
        /// </summary>
        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false) =>
            maps.FirstOrDefault(m => m.name == nameOrId)
            ?? (throwIfNotFound ? throw new ArgumentException($"Cannot find action map '{nameOrId}'") : null);
    }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();
        public string name { get; internal set; }

        public InputAction AddAction(string name)
        {
            var action = new InputAction { name = name };
            actions.Add(action);
            return action;
        }

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false) =>
            actions.FirstOrDefault(a => a.name == actionNameOrId)
            ?? (throwIfNotFound ? throw new ArgumentException($"Cannot find action '{actionNameOrId}'") : null);
    }

    /// <summary>A button action: its value is 1 while pressed, and a press that reaches an enabled action is performed.</summary>
    public class InputAction
    {
        static readonly List<InputAction> pressing = new List<InputAction>(), down = new List<InputAction>();
        float value;
        bool held;
        public string name { get; internal set; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
        /// <summary>
        /// Any TValue other than float fails the cast here, while Unity reads the bound control's
        /// value in the type asked for.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct => (TValue)(object)(enabled ? value : 0f);

        /// <summary>Stand-in only: pressed for the next frame.</summary>
        public void Press() => pressing.Add(this);

        /// <summary>Stand-in only: pressed from the next frame until released.</summary>
        public void Hold(bool hold)
        {
            held = hold;
            if (hold) pressing.Add(this);
        }

        internal static void BeginFrame()
        {
            foreach (var a in pressing.ToList())
            {
                a.value = 1;
                if (!down.Contains(a)) down.Add(a);
                try { if (a.enabled) a.performed?.Invoke(new CallbackContext(a)); }
                catch (Exception e) { Debug.LogException(e); }
            }
            pressing.Clear();
        }

        internal static void EndFrame()
        {
            foreach (var a in down.Where(a => !a.held).ToList()) { a.value = 0; down.Remove(a); }
        }

        internal static void Clear()
        {
            foreach (var a in down) { a.value = 0; a.held = false; }
            pressing.Clear();
            down.Clear();
        }

        public readonly struct CallbackContext
        {
            public InputAction action { get; }
            internal CallbackContext(InputAction action) { this.action = action; }
        }
    }
}
