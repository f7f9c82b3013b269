// Stand-in for the Unity engine (not Unity): the UI widgets the scripts use. They keep their
// values; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action a) => calls.Add(a);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
    public class Slider : Selectable { public float value, minValue, maxValue = 1; }
    /// <summary>Keeps its content and velocity; the start moves the content by hand for a drag.</summary>
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public bool horizontal = true, vertical = true, inertia = true;
        public Vector2 normalizedPosition;
        public float horizontalNormalizedPosition;
    }
}
