using Branevia.HorizonChase.UINavigation.Context;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Branevia.HorizonChase.UINavigation.UIAction
{
    /// <summary>
    /// Fires one event on an EventTrigger, as if the pointer or the submit key had reached it.
    /// </summary>
    public class UINavTriggerAction : UINavAction
    {
        /// <summary>
        /// The EventTrigger events a navigation action can fire.
        /// </summary>
        public enum EventType
        {
            PointerClick,
            PointerDown,
            PointerUp,
            Submit
        }

        [SerializeField]
        private EventTrigger m_trigger;

        [SerializeField]
        private EventType m_eventType = EventType.PointerClick;

        /// <summary>
        /// Handlers get a null event, as the other actions pass.
        /// </summary>
        protected override void DoExecute(UINavContext p_currentContext)
        {
            switch (m_eventType)
            {
            case EventType.PointerClick:
                m_trigger.OnPointerClick(null);
                break;
            case EventType.PointerDown:
                m_trigger.OnPointerDown(null);
                break;
            case EventType.PointerUp:
                m_trigger.OnPointerUp(null);
                break;
            case EventType.Submit:
                m_trigger.OnSubmit(null);
                break;
            }
        }
    }
}
