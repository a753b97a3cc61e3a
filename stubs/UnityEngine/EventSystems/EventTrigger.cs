// Stand-in for UnityEngine.EventSystems.EventTrigger: entries of callbacks by event type; a click (the host's or a script's), a press, a release or a submit invokes the entries of its type.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only the click handler interface is declared here. Unity's EventTrigger implements a handler
    /// interface for each event type, press, release and submit among them.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        private void Execute(EventTriggerType p_id, BaseEventData p_eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == p_id && entry.callback != null)
                {
                    entry.callback.Invoke(p_eventData);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData p_eventData)
        {
            Execute(EventTriggerType.PointerClick, p_eventData);
        }

        public virtual void OnPointerDown(PointerEventData p_eventData)
        {
            Execute(EventTriggerType.PointerDown, p_eventData);
        }

        public virtual void OnPointerUp(PointerEventData p_eventData)
        {
            Execute(EventTriggerType.PointerUp, p_eventData);
        }

        public virtual void OnSubmit(BaseEventData p_eventData)
        {
            Execute(EventTriggerType.Submit, p_eventData);
        }
    }
}
