/*
 * Base for UI navigation actions. Execute runs the subclass's DoExecute and then returns the
 * serialized m_consumeEvent flag, which defaults to true.
 */
using Branevia.HorizonChase.UINavigation.Context;
using UnityEngine;

namespace Branevia.HorizonChase.UINavigation.UIAction {
    public abstract class UINavAction : MonoBehaviour {

        [SerializeField]
        protected bool m_consumeEvent = true;

        public bool ConsumeEvent {
            get {
                return m_consumeEvent;
            }
        }

        public bool Execute(UINavContext p_currentContext) {
            this.DoExecute(p_currentContext);
            return m_consumeEvent;
        }

        protected abstract void DoExecute(UINavContext p_currentContext);

    }
}
