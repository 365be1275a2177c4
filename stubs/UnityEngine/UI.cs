// Stand-in for Unity's UI library (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events), written
// for this project from the calls its scripts make; it is not Unity's code. Widgets keep their values;
// a Button's onClick runs its listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected, BaseEventData data) { currentSelectedGameObject = selected; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        public virtual void OnEnable() { current = this; }
    }

    // The pointer's calls that the editor sets on a UI object: a method of the target when the pointer enters,
    // and one when it leaves.
    public class EventTrigger : MonoBehaviour
    {
        public MonoBehaviour target;
        public string pointerEnter, pointerExit;
        public void OnPointerEnter() { Host.Invoke(target, pointerEnter, new object[0]); }
        public void OnPointerExit() { Host.Invoke(target, pointerExit, new object[0]); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        [SerializeField] Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
    }
    public class Text : Graphic { public string text = ""; }
    public class RawImage : Graphic { public Texture texture; }
    public class Image : Graphic { public Sprite sprite; }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, disabledColor = Color.white }; } }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
        // Calls set in the editor, kept as target, method and argument, so that a copy calls its own copy.
        public Object[] callTargets = new Object[0];
        public string[] callMethods = new string[0];
        public string[] callArguments = new string[0];

        public void AddCall(Object target, string method, string argument = null)
        {
            callTargets = callTargets.Append(target).ToArray();
            callMethods = callMethods.Append(method).ToArray();
            callArguments = callArguments.Append(argument).ToArray();
        }

        // What the player's click does: nothing on a button that can't be clicked.
        public void Press()
        {
            if (!interactable || !isActiveAndEnabled) return;
            onClick.Invoke();
            for (int i = 0; i < callTargets.Length; i++)
            {
                object[] args = callArguments[i] == null ? new object[0] : new object[] { callArguments[i] };
                if (callTargets[i] is GameObject go) go.SetActive(bool.Parse(callArguments[i]));
                else Host.Invoke((MonoBehaviour)callTargets[i], callMethods[i], args);
            }
        }
    }

    public class InputField : Selectable { public string text = ""; }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1;
        [NonSerialized] public Events.UnityEvent onValueChanged = new Events.UnityEvent();
        [SerializeField] float _value;
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, minValue, maxValue); onValueChanged.Invoke(); } }
    }
}
