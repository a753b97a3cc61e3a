/*
 * Asks the map view's snapper to snap left. On success, the context's inputs are suspended; on
 * failure, m_consumeEvent is cleared, and otherwise it keeps its current value unchanged.
 */
using UnityEngine;
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine.EventSystems;



namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavMapPrevCupAction : UINavAction {
		[SerializeField]
		WorldMapView m_mapView;

        protected override void DoExecute(UINavContext p_currentContext) {
            bool result = m_mapView.Snapper.SnapLeftCheck();
            if (result)
                p_currentContext.SuspendInputs = true;
            m_consumeEvent &= result;
        }
	}
}
