/*
 * Navigation control that, on Awake, adds an image-toggler action to its own GameObject, wires it
 * to its two serialized EventTriggers, and sets it as the confirm action.
 */
using UnityEngine;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine.EventSystems;


namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavControlImgToggler : UINavControl {
		[SerializeField, Space(10)]
		private EventTrigger m_onTrigger;
		[SerializeField]
		private EventTrigger m_offTrigger;

		private void Awake(){
			m_actionGroup.ConfirmAction = UINavImageTogglerAction.CreateImageTogglerAction(gameObject, m_onTrigger, m_offTrigger);
		}
	}
}
