// Stand-in for Unity's UI library (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events), written
// for this project from the calls its scripts make; it is not Unity's code. Widgets keep their values;
// a Button's onClick runs its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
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
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        [SerializeField] Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
    }
    public class Text : Graphic { public string text = ""; public int fontSize = 14; }
    public class RawImage : Graphic { public Texture texture; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }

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
    }

    public class InputField : Selectable { public string text = ""; }

    public class Slider : Selectable { public float value, minValue, maxValue = 1; }
}
