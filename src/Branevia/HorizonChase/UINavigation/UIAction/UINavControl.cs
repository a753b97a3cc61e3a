using Branevia.HorizonChase.UINavigation.Context;
using Branevia.HorizonChase.UINavigation.Helper;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Branevia.HorizonChase.UINavigation.UIAction
{
    /// <summary>
    /// A control a UINavContext can select. Each input runs the control's own action for it, and
    /// the result tells the context whether the input was handled.
    /// </summary>
    public class UINavControl : MonoBehaviour
    {
        [SerializeField]
        protected UINavActionGroup m_actionGroup = new UINavActionGroup();

        /// <summary>
        /// Shown while the control is selected and highlighting is on.
        /// </summary>
        [SerializeField]
        private GameObject m_highlight;

        public UINavActionGroup ActionGroup
        {
            get { return m_actionGroup; }
        }

        /// <summary>
        /// Only a control whose object is active and which is enabled can be selected.
        /// </summary>
        public bool IsAvailable
        {
            get { return isActiveAndEnabled; }
        }

        /// <summary>
        /// Each action set in the override replaces the control's own; the unset ones are kept.
        /// </summary>
        public void OverrideActionGroup(UINavActionGroup p_override)
        {
            if (p_override == null)
            {
                return;
            }

            m_actionGroup.ConfirmAction = p_override.ConfirmAction ?? m_actionGroup.ConfirmAction;
            m_actionGroup.CancelAction = p_override.CancelAction ?? m_actionGroup.CancelAction;
            m_actionGroup.OptionAction = p_override.OptionAction ?? m_actionGroup.OptionAction;
            m_actionGroup.ExtraAction = p_override.ExtraAction ?? m_actionGroup.ExtraAction;
            m_actionGroup.UpAction = p_override.UpAction ?? m_actionGroup.UpAction;
            m_actionGroup.DownAction = p_override.DownAction ?? m_actionGroup.DownAction;
            m_actionGroup.LeftAction = p_override.LeftAction ?? m_actionGroup.LeftAction;
            m_actionGroup.RightAction = p_override.RightAction ?? m_actionGroup.RightAction;
            m_actionGroup.StartAction = p_override.StartAction ?? m_actionGroup.StartAction;
            m_actionGroup.LeftBumperAction = p_override.LeftBumperAction ?? m_actionGroup.LeftBumperAction;
            m_actionGroup.RightBumperAction = p_override.RightBumperAction ?? m_actionGroup.RightBumperAction;
        }

        public void ExecuteOnActivation(UINavContext p_context)
        {
            SetHighlight(true);
        }

        public void ExecuteOnDeactivation(UINavContext p_context)
        {
            SetHighlight(false);
        }

        /// <summary>
        /// Without a confirm action the control clicks its own object (its Button or EventTrigger),
        /// as a pointer would; it is handled if anything there takes clicks.
        /// </summary>
        public bool ExecuteNavConfirm(UINavContext p_context)
        {
            if (m_actionGroup.ConfirmAction != null)
            {
                return m_actionGroup.ConfirmAction.Execute(p_context);
            }

            IPointerClickHandler[] handlers = GetComponents<IPointerClickHandler>();
            for (int i = 0; i < handlers.Length; i++)
            {
                handlers[i].OnPointerClick(null);
            }
            return handlers.Length > 0;
        }

        public bool ExecuteNavCancel(UINavContext p_context)
        {
            return Execute(m_actionGroup.CancelAction, p_context);
        }

        public bool ExecuteNavOption(UINavContext p_context)
        {
            return Execute(m_actionGroup.OptionAction, p_context);
        }

        public bool ExecuteNavExtra(UINavContext p_context)
        {
            return Execute(m_actionGroup.ExtraAction, p_context);
        }

        public bool ExecuteNavUp(UINavContext p_context)
        {
            return Execute(m_actionGroup.UpAction, p_context);
        }

        public bool ExecuteNavDown(UINavContext p_context)
        {
            return Execute(m_actionGroup.DownAction, p_context);
        }

        public bool ExecuteNavLeft(UINavContext p_context)
        {
            return Execute(m_actionGroup.LeftAction, p_context);
        }

        public bool ExecuteNavRight(UINavContext p_context)
        {
            return Execute(m_actionGroup.RightAction, p_context);
        }

        public bool ExecuteNavStart(UINavContext p_context)
        {
            return Execute(m_actionGroup.StartAction, p_context);
        }

        public bool ExecuteNavLeftBumper(UINavContext p_context)
        {
            return Execute(m_actionGroup.LeftBumperAction, p_context);
        }

        public bool ExecuteNavRightBumper(UINavContext p_context)
        {
            return Execute(m_actionGroup.RightBumperAction, p_context);
        }

        /// <summary>
        /// An input without an action is not handled, so the context's default runs.
        /// </summary>
        private static bool Execute(UINavAction p_action, UINavContext p_context)
        {
            return p_action != null && p_action.Execute(p_context);
        }

        private void SetHighlight(bool p_on)
        {
            if (m_highlight != null)
            {
                m_highlight.SetActive(p_on);
            }
        }
    }
}
