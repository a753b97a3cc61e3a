/*
 * Navigation action that simulates a pointer click on whichever of two EventTriggers has an active
 * GameObject, checking the on trigger first; if neither is active, nothing happens. A static
 * factory adds the action as a component to a given GameObject and sets its triggers and consume
 * flag, which defaults to true.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using Branevia.HorizonChase.UINavigation.Context;

namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavImageTogglerAction : UINavAction {
		[SerializeField]
		private EventTrigger m_onTrigger;
		[SerializeField]
		private EventTrigger m_offTrigger;

        protected override void DoExecute(UINavContext p_currentContext) {
            if (m_onTrigger.gameObject.activeSelf)
                m_onTrigger.OnPointerClick(null);
            else if (m_offTrigger.gameObject.activeSelf)
                m_offTrigger.OnPointerClick(null);
        }

      internal static UINavImageTogglerAction CreateImageTogglerAction(GameObject p_gameObject, EventTrigger p_onTrigger, EventTrigger p_offTrigger, bool p_consumeEvent = true) {
        UINavImageTogglerAction action = p_gameObject.AddComponent<UINavImageTogglerAction>();
        action.m_onTrigger = p_onTrigger;
        action.m_offTrigger = p_offTrigger;
        action.m_consumeEvent = p_consumeEvent;
        return action;
      }
    }
}
