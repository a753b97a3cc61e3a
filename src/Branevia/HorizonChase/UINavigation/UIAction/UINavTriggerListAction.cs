/*
 * Navigation action that fires a configured set of pointer or submit events on every EventTrigger
 * in a list, passing null event data. Each trigger receives every listed event type, in list
 * order. By default, triggers whose GameObject is inactive are skipped.
 */
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavTriggerListAction : UINavAction {
		[SerializeField]
		private List<EventTrigger> m_triggerList;

		[SerializeField]
		private List<UINavTriggerAction.EventType> m_eventsToTrigger;

		[SerializeField]
		private bool m_onlyTriggerActiveObjects = true;

        protected override void DoExecute(UINavContext p_currentContext) {
            for (int i = 0; i < m_triggerList.Count; i++) {
                // activeInHierarchy also counts a trigger as inactive when any of its parents is
                // disabled.
                if (!m_onlyTriggerActiveObjects || m_triggerList[i].gameObject.activeInHierarchy) {
                    for (int j = 0; j < m_eventsToTrigger.Count; j++) {
                        TriggerEvent(m_triggerList[i], m_eventsToTrigger[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Maps each event type to the matching EventTrigger handler; a type outside these four
        /// cases is ignored.
        /// </summary>
        private void TriggerEvent(EventTrigger p_trigger, UINavTriggerAction.EventType p_type) {
            switch (p_type) {
            case UINavTriggerAction.EventType.PointerClick:
                p_trigger.OnPointerClick(null);
                break;
            case UINavTriggerAction.EventType.PointerDown:
                p_trigger.OnPointerDown(null);
                break;
            case UINavTriggerAction.EventType.PointerUp:
                p_trigger.OnPointerUp(null);
                break;
            case UINavTriggerAction.EventType.Submit:
                p_trigger.OnSubmit(null);
                break;
            }
        }
    }
}
