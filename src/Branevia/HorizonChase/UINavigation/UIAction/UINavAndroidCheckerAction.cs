/*
 * Navigation action whose execution only sets m_consumeEvent to false and does no other work.
 */
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;


namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavAndroidCheckerAction : UINavAction {
        protected override void DoExecute(UINavContext p_currentContext) {
            m_consumeEvent = false;
		}
	}
}
