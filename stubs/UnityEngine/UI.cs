// Stand-in for Unity's UI and event system (UnityEngine.UI.Button and Image,
// UnityEngine.EventSystems' pointer handlers): only what the game and Player call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
        /// <summary>
        /// color starts as all zeros and fillAmount as 0 in this stub, unlike Unity, where they
        /// start at white and 1.
        /// </summary>
        public Color color;
        public float fillAmount;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
