// Stand-in for Unity's UI (UnityEngine.UI) and pointer events (UnityEngine.EventSystems): plain
// widgets holding what the scripts set; the start presses them by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter = 4, MiddleRight = 5 }
    public enum FontStyle { Normal, Bold }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class InputField : Behaviour
    {
        /// <summary>
        /// A plain field: setting it fires no change event, unlike Unity's InputField, whose text
        /// setter raises onValueChanged.
        /// </summary>
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
