// Stand-in for the Unity engine's UI (UnityEngine.UI) and pointer event (UnityEngine.EventSystems)
// types: graphics hold their colour, sprite or text; buttons, sliders and scroll views hold their
// listeners and values. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public float preferredWidth => sprite == null ? 0 : sprite.rect.width;
    }

    public class Text : Graphic
    {
        const int FontSize = 14;

        public string text = "";

        /// <summary>Full-width characters take the font size, others half of it.</summary>
        public float preferredWidth => (text ?? "").Sum(c => c < 0x2E80 ? FontSize / 2f : FontSize);
    }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke() => listeners.ToList().ForEach(call => call());
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class ScrollRect : Behaviour
    {
        public readonly ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 position = new Vector2(0, 1);

        /// <summary>Setting it raises onValueChanged with the new position.</summary>
        public float verticalNormalizedPosition
        {
            get => position.y;
            set
            {
                position.y = value;
                onValueChanged.Invoke(position);
            }
        }

        public class ScrollRectEvent
        {
            readonly List<Action<Vector2>> listeners = new List<Action<Vector2>>();

            public void AddListener(Action<Vector2> call) => listeners.Add(call);

            public void RemoveListener(Action<Vector2> call) => listeners.Remove(call);

            public void Invoke(Vector2 value) => listeners.ToList().ForEach(call => call(value));
        }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The pointer event a handler receives; the scripts read nothing from it.</summary>
    public class PointerEventData
    {
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
