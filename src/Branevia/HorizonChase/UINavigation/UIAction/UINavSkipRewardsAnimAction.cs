/*
 * Skips part of the rewards animation if it has not finished playing. In that case m_consumeEvent
 * keeps its value; once the animation has played, it becomes false.
 */
using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.UIAction;
using UnityEngine;

namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavSkipRewardsAnimAction : UINavAction {
		[SerializeField]
		private RewardsComponent m_rewardsComp;

        protected override void DoExecute(UINavContext p_currentContext) {
            bool finished = m_rewardsComp.HasPlayedAnimation;
            if (!finished) {
                m_rewardsComp.OnPartialSkipAnimation();
            }
            m_consumeEvent = m_consumeEvent && !finished;
        }
	}
}
