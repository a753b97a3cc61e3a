// Stand-in for UnityEngine.UI.Button: a click (the host's click or a script's) invokes onClick; the screen shows it by path.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, IPointerClickHandler, IShownOnScreen
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData p_eventData)
        {
            onClick.Invoke();
        }

        string IShownOnScreen.ScreenLine(string p_path)
        {
            return "[button] " + p_path;
        }
    }
}
