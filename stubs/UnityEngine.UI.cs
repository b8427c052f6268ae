// Stand-in for Unity's UI, event system and TextMeshPro components: plain data that the host
// shows, and the pointer events that the host delivers.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
        public float fillAmount = 1f;
    }

    /// <summary>
    /// Invokes onClick on a left click while interactable.
    /// </summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        /// <summary>
        /// This checks only interactable and the left button, whereas Unity's Button also ignores
        /// clicks while it is disabled or inactive.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && eventData.button == PointerEventData.InputButton.Left)
                onClick.Invoke();
        }

        public class ButtonClickedEvent
        {
            private readonly List<Action> _listeners = new List<Action>();

            public void AddListener(Action listener) => _listeners.Add(listener);

            public void Invoke()
            {
                foreach (Action listener in _listeners.ToArray())
                    listener();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public InputButton button;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
