/*
 * Navigation action that, when executed, calls TriggerArrowRight on the CarSelectionView assigned
 * through the serialized field m_carSelView.
 */
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;

namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavCarSelNextAction : UINavAction {
		[SerializeField]
		private CarSelectionView m_carSelView;

        protected override void DoExecute(UINavContext p_currentContext) {
            m_carSelView.TriggerArrowRight();
        }
	}
}
