/*
 * Represents one screen of gamepad and keyboard navigation: a grid of controls plus default
 * actions that UINavContextManager switches on and off. The manager calls SetManager first. It
 * then calls OnActivation when the context gains focus and OnDeactivation when it loses it, and
 * while the context is active it receives the INavListener input callbacks. Each input goes first
 * to the grid's active control, then to the matching entry of m_defaultNavActions, and for the
 * four directions finally to the grid's own row or column movement. Highlight callbacks pass from
 * the grid to the controls only while highlighting is on, which the manager ties to gamepad
 * presence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Branevia.HorizonChase.UINavigation.Helper;
using Branevia.HorizonChase.UINavigation.UIAction;

namespace Branevia.HorizonChase.UINavigation.Context
{
    /// <summary>
    /// UI Navigation Context.
    /// </summary>
    public class UINavContext : MonoBehaviour, INavListener
    {
        /// <summary>
        /// Set by the manager in its Awake through SetManager; until then, context change requests
        /// from this object are dropped.
        /// </summary>
        private UINavContextManager m_manager;

        [SerializeField]
        private UINavContextId m_id;
        [SerializeField]
        private bool m_invertWrapAroundOrder = false;
        [SerializeField]
        private bool m_activateOnEnable = true;

        /// <summary>
        /// Applied on each activation after the grid's Initialize; null leaves whatever the grid
        /// selected in place.
        /// </summary>
        [SerializeField]
        private UINavControl m_initialControl;

        /// <summary>
        /// Fallbacks used when the active control does not handle an input; any entry may be null.
        /// </summary>
        [SerializeField]
        private UINavActionGroup m_defaultNavActions;
        [SerializeField]
        protected UINavControlGrid m_controlGrid;

        /// <summary>
        /// Guards ActivateControlHighlights so the grid listeners are registered only once;
        /// DeactivateControlHighlights resets it.
        /// </summary>
        private bool m_highlightsActive;

        public bool IsActive
        {
            get;
            private set;
        }
        
        /// <summary>
        /// While true, every OnNav handler returns at once, so the context keeps focus but ignores
        /// input; OnActivation clears it.
        /// </summary>
        public bool SuspendInputs
        {
            get;
            set;
        }

        public UINavContextId Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// Reads through the manager, so it needs SetManager to have been called.
        /// </summary>
        public EventSystem ActiveEventSystem
        {
            get { return m_manager.ActiveEventSystem; }
        }

        public UINavActionGroup DefaultActions
        {
            get { return m_defaultNavActions; }
        }

        //Activates this context when it's gameObject is enabled.
        public bool ActivateOnEnable
        {
            get { return m_activateOnEnable; }
            set { m_activateOnEnable = value; }
        }

        public UINavControl InitialControl
        {
            get { return m_initialControl; }
            set { m_initialControl = value; }
        }

        /// <summary>
        /// If this runs before the manager's Awake has called SetManager, the request is lost
        /// because RequestContextChange ignores it.
        /// </summary>
        private void OnEnable()
        {
            if (m_activateOnEnable)
            {
                RequestContextChange(Id);
            }
        }

        public void SetManager(UINavContextManager p_manager)
        {
            m_manager = p_manager;
        }

        public void SetActiveControl(UINavControl p_control)
        {
            m_controlGrid.SetActiveControl(p_control);
        }

        /// <summary>
        /// Rebuilds the grid, with each list becoming one row in argument order; for example,
        /// SetControls(top, bottom) gives row 0 = top and row 1 = bottom.
        /// </summary>
        public virtual void SetControls(params List<UINavControl>[] p_controlRows)
        {
            m_controlGrid.ClearGrid();

            for (int i = 0; i < p_controlRows.Length; i++)
            {
                m_controlGrid.AddRow(p_controlRows[i]);
            }
        }

        /// <summary>
        /// Acts only when this context currently holds focus; a context still waiting out the
        /// manager's change delay is not cancelled by this.
        /// </summary>
        public void Deactivate()
        {
            if (m_manager.ActiveContext == this)
            {
                m_manager.DeactivateCurrentContext();
            }
        }

        /// <summary>
        /// Called by the manager after the change delay, with highlighting on when a gamepad is
        /// connected; repeated calls while already active do nothing.
        /// </summary>
        public virtual void OnActivation(bool p_activateHighlighting)
        {
            if (IsActive)
            {
                return;
            }

            IsActive = true;

            // Clears any suspension left from an earlier activation so the context accepts input
            // again.
            SuspendInputs = false;

            // Runs before InitialControl is applied, so the configured initial control is set
            // after the grid's own setup.
            m_controlGrid.Initialize();

            if (InitialControl != null)
            {
                SetActiveControl(InitialControl);
            }

            // Without highlighting, the grid listeners stay unregistered and no control receives
            // activation callbacks.
            if (p_activateHighlighting)
            {
                ActivateControlHighlights();

                if (m_controlGrid.ActiveControl != null)
                {
                    OnControlActivation(m_controlGrid.ActiveControl);
                }
            }
        }

        /// <summary>
        /// Inverse of OnActivation; does nothing when already inactive.
        /// </summary>
        public virtual void OnDeactivation()
        {
            if (IsActive == false)
            {
                return;
            }

            IsActive = false;

            DeactivateControlHighlights();

            // Every control in the grid, not only the active one, is told to deactivate, so none
            // is left in its activated state.
            List<UINavControl> l_allControls = m_controlGrid.GetAllControls();

            for (int i = 0; i < l_allControls.Count; i++)
            {
                OnControlDeactivation(l_allControls[i]);
            }
        }

        /// <summary>
        /// Registers this context with the grid so later changes of active control reach the
        /// controls, then activates the current control at once; a second call while highlights are
        /// on is ignored.
        /// </summary>
        public void ActivateControlHighlights()
        {
            if (m_highlightsActive == false)
            {
                m_controlGrid.AddControlActivationListener(OnControlActivation);
                m_controlGrid.AddControlDeactivationListener(OnControlDeactivation);

                OnControlActivation(m_controlGrid.ActiveControl);

                m_highlightsActive = true;
            }
        }

        /// <summary>
        /// Has no guard, so it also runs when highlights are already off; it unhooks both grid
        /// listeners and deactivates the current control.
        /// </summary>
        public void DeactivateControlHighlights()
        {
            m_controlGrid.RemoveControlActivationListener(OnControlActivation);
            m_controlGrid.RemoveControlDeactivationListener(OnControlDeactivation);

            OnControlDeactivation(m_controlGrid.ActiveControl);

            m_highlightsActive = false;
        }

        /// <summary>
        /// Forwarded to the manager, which ignores it while inactive or when no context has the id.
        /// </summary>
        public void RequestContextChange(UINavContextId p_newContext)
        {
            if (m_manager != null)
            {
                m_manager.ChangeContext(p_newContext);
            }
        }

        public void RequestRevertContext()
        {
            if (m_manager != null)
            {
                m_manager.RevertContext();
            }
        }

        /// <summary>
        /// Null is accepted because the grid may have no active control.
        /// </summary>
        protected virtual void OnControlActivation(UINavControl p_control)
        {
            if (p_control != null)
            {
                p_control.ExecuteOnActivation(this);
            }
        }

        protected virtual void OnControlDeactivation(UINavControl p_control)
        {
            if (p_control != null)
            {
                p_control.ExecuteOnDeactivation(this);
            }
        }

        /// <summary>
        /// Every OnNav handler follows the same order: nothing happens while SuspendInputs is set;
        /// otherwise the active control's Execute method gets the input, and a false result, or no
        /// active control, passes it to the matching default action if one exists.
        /// </summary>
        public virtual void OnNavConfirm()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavConfirm(this) == false)
            {
                if (m_defaultNavActions.ConfirmAction != null)
                {
                    m_defaultNavActions.ConfirmAction.Execute(this);
                }
            }
        }

        public virtual void OnNavCancel()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavCancel(this) == false)
            {
                if (m_defaultNavActions.CancelAction != null)
                {
                    m_defaultNavActions.CancelAction.Execute(this);
                }
            }
        }

        public virtual void OnNavOption()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavOption(this) == false)
            {
                if (m_defaultNavActions.OptionAction != null)
                {
                    m_defaultNavActions.OptionAction.Execute(this);
                }
            }
        }

        public virtual void OnNavExtra()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavExtra(this) == false)
            {
                if (m_defaultNavActions.ExtraAction != null)
                {
                    m_defaultNavActions.ExtraAction.Execute(this);
                }
            }
        }

        /// <summary>
        /// Directional handlers add a last step: when the default action is missing or returns
        /// false, the grid itself moves, here to the previous row.
        /// </summary>
        public virtual void OnNavUp()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavUp(this) == false)
            {
                if (m_defaultNavActions.UpAction == null || m_defaultNavActions.UpAction.Execute(this) == false)
                {
                    m_controlGrid.PreviousRow();
                }
            }
        }

        public virtual void OnNavDown()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavDown(this) == false)
            {
                if (m_defaultNavActions.DownAction == null || m_defaultNavActions.DownAction.Execute(this) == false)
                {
                    m_controlGrid.NextRow();
                }
            }
        }

        /// <summary>
        /// Left and right move within the row; the grid decides how m_invertWrapAroundOrder affects
        /// wrapping.
        /// </summary>
        public virtual void OnNavLeft()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavLeft(this) == false)
            {
                if (m_defaultNavActions.LeftAction == null || m_defaultNavActions.LeftAction.Execute(this) == false)
                {
                    m_controlGrid.PreviousControl(m_invertWrapAroundOrder);
                }
            }
        }

        public virtual void OnNavRight()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavRight(this) == false)
            {
                if (m_defaultNavActions.RightAction == null || m_defaultNavActions.RightAction.Execute(this) == false)
                {
                    m_controlGrid.NextControl(m_invertWrapAroundOrder);
                }
            }
        }

        public virtual void OnNavStart()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavStart(this) == false)
            {
                if (m_defaultNavActions.StartAction != null)
                {
                    m_defaultNavActions.StartAction.Execute(this);
                }
            }
        }

        /// <summary>
        /// Not virtual, unlike the other handlers, so subclasses cannot override bumper handling.
        /// </summary>
        public void OnNavLeftBumper()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavLeftBumper(this) == false)
            {
                if (m_defaultNavActions.LeftBumperAction != null)
                {
                    m_defaultNavActions.LeftBumperAction.Execute(this);
                }
            }
        }

        public void OnNavRightBumper()
        {
            if (SuspendInputs)
            {
                return;
            }

            if (m_controlGrid.ActiveControl == null || m_controlGrid.ActiveControl.ExecuteNavRightBumper(this) == false)
            {
                if (m_defaultNavActions.RightBumperAction != null)
                {
                    m_defaultNavActions.RightBumperAction.Execute(this);
                }
            }
        }
    }
}
