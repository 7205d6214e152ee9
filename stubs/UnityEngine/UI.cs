// Stand-in for the engine's UI, text and event types (UnityEngine.UI, TMPro,
// UnityEngine.EventSystems, UnityEngine.Events): plain replacements, not the engine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace TMPro
{
    /// <summary>
    /// Only four of TextMeshPro's styles are defined here, at its own values; TextMeshPro also has
    /// underline, case, script and highlight styles.
    /// </summary>
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Strikethrough = 64 }

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public FontStyles fontStyle;
        public float fontSize = 20f;
    }
}
