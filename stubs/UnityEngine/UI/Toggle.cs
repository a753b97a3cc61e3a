// Stand-in for UnityEngine.UI.Toggle: an on/off switch, in a ToggleGroup or not; a click flips it, a change raises onValueChanged; the screen shows it with its state.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour, IPointerClickHandler, IShownOnScreen
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool m_isOn;
        private ToggleGroup m_group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool interactable { get; set; } = true;

        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                m_group?.m_toggles.Remove(this);
                m_group = value;
                m_group?.m_toggles.Add(this);
                if (m_group != null && m_isOn)
                {
                    m_group.NotifyToggleOn(this);
                }
            }
        }

        /// <summary>A change switches the group's others off when on, then raises onValueChanged.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                if (m_isOn && m_group != null)
                {
                    m_group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_isOn);
            }
        }

        /// <summary>Flips the toggle, unless it can't be used; its group's one on stays on (a group doesn't allow all off) and raises onValueChanged(true) again, as the engine does.</summary>
        public void OnPointerClick(PointerEventData p_eventData)
        {
            if (!interactable)
            {
                return;
            }
            if (m_isOn && m_group != null)
            {
                onValueChanged.Invoke(true);
                return;
            }
            isOn = !isOn;
        }

        string IShownOnScreen.ScreenLine(string p_path)
        {
            return (isOn ? "[x] " : "[ ] ") + p_path;
        }
    }
}
