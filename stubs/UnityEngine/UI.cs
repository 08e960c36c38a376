// Stand-in for the Unity engine: UI components, pointer events and UnityEvents (written from the project's callers; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Type type { get; set; }
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    // A click invokes onClick.
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Invokes onClick with no check of the button's active or interactable state. Unity's
        /// Button ignores clicks when it is inactive or not interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }

    public class ScrollRect : MonoBehaviour { }
}
