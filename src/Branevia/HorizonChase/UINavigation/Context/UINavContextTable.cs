/*
 * Makes sure the context's control grid is a UINavControlTable, replacing any other grid type
 * before controls are set and before activation, and skips activation when the context is already
 * active.
 */
using System.Collections.Generic;
using Branevia.HorizonChase.UINavigation.UIAction;


namespace Branevia.HorizonChase.UINavigation.Context {

	class UINavContextTable : UINavContext {

		public override void SetControls(List<UINavControl>[] p_controlRows) {
			CheckAndFixControlGrid();
			base.SetControls(p_controlRows);
		}

		public override void OnActivation(bool p_activateHighlighting) {
			CheckAndFixControlGrid();
			if (IsActive)
				return;
			base.OnActivation(p_activateHighlighting);
		}

		private void CheckAndFixControlGrid(){
			if (!(m_controlGrid is UINavControlTable))
				m_controlGrid = new UINavControlTable();
		}

	}
}
