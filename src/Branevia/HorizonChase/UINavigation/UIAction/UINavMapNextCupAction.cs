/*
 * Asks the map view's snapper to snap right. On success, the context's inputs are suspended; on
 * failure, m_consumeEvent is cleared, and otherwise it keeps its current value.
 */
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;

namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavMapNextCupAction : UINavAction {
		[SerializeField]
		WorldMapView m_mapView;

        protected override void DoExecute(UINavContext p_currentContext) {
            bool result = m_mapView.Snapper.SnapRightCheck();
            if (result)
                p_currentContext.SuspendInputs = true;
            m_consumeEvent &= result;
        }
	}
}
