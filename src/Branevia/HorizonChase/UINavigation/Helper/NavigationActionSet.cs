/*
 * InControl action set that turns gamepad and keyboard presses into nav callbacks for the focused
 * context. The constructor creates eleven actions and binds each to D-pad, stick or button
 * controls. CheckActions, polled each frame by the manager, also tests one keyboard key per
 * action. Presses seen in one pass are collected and filtered so that weak secondary stick
 * directions are dropped. They are then invoked in order, after which a 0.2 s cooldown blocks
 * further input. Listeners are attached and detached as multicast delegates through AddListener
 * and RemoveListener.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Branevia.HorizonChase.UINavigation.UIAction;

namespace Branevia.HorizonChase.UINavigation.Helper
{
    /// <summary>
    /// Action set for nav actions.
    /// </summary>
    public class NavActionSet : PlayerActionSet
    {
        //Player Actions.
        private PlayerAction m_up;
        private PlayerAction m_down;
        private PlayerAction m_left;
        private PlayerAction m_right;
        private PlayerAction m_confirm;
        private PlayerAction m_cancel;
        private PlayerAction m_option;
        private PlayerAction m_extra;
        private PlayerAction m_start;
        private PlayerAction m_leftBumper;
        private PlayerAction m_rightBumper;

        // Callbacks.
        private Action m_onNavUp;
        private Action m_onNavDown;
        private Action m_onNavLeft;
        private Action m_onNavRight;
        private Action m_onNavConfirm;
        private Action m_onNavCancel;
        private Action m_onNavOption;
        private Action m_onNavExtra;
        private Action m_onNavStart;
        private Action m_onNavLeftBumper;
        private Action m_onNavRightBumper;

        /// <summary>
        /// Time.timeSinceLevelLoad of the last pass that fired any callback.
        /// </summary>
        private float m_lastInputTime;
        /// <summary>
        /// Strongest analog value accepted in the current pass; reset to 0 after each pass.
        /// </summary>
        private float m_lastInputActionValue;
        private float m_inputDelay = 0.2f;
        /// <summary>
        /// Callbacks collected during one pass, then invoked and emptied by ProcessActionResult.
        /// </summary>
        private List<Action> m_callbackList = new List<Action>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public NavActionSet() : base()
        {
            m_up = CreatePlayerAction("NavUp");
            m_down = CreatePlayerAction("NavDown");
            m_left = CreatePlayerAction("NavLeft");
            m_right = CreatePlayerAction("NavRight");

            m_confirm = CreatePlayerAction("NavConfirm");
            m_cancel = CreatePlayerAction("NavCancel");
            m_option = CreatePlayerAction("NavOption");
            m_extra = CreatePlayerAction("NavExtra");
            m_start = CreatePlayerAction("NavStart");
            m_leftBumper = CreatePlayerAction("NavLeftBumper");
            m_rightBumper = CreatePlayerAction("NavRightBumper");

            SetDefaultBindings();
        }

        /// <summary>
        /// Each direction responds to both the D-pad and the left stick.
        /// </summary>
        public void SetDefaultBindings()
        {
            m_up.AddDefaultBinding(InputControlType.DPadUp);
            m_up.AddDefaultBinding(InputControlType.LeftStickUp);

            m_down.AddDefaultBinding(InputControlType.DPadDown);
            m_down.AddDefaultBinding(InputControlType.LeftStickDown);

            m_left.AddDefaultBinding(InputControlType.DPadLeft);
            m_left.AddDefaultBinding(InputControlType.LeftStickLeft);

            m_right.AddDefaultBinding(InputControlType.DPadRight);
            m_right.AddDefaultBinding(InputControlType.LeftStickRight);

            m_confirm.AddDefaultBinding(InputControlType.Action1);

            // On TV platforms, cancel sits on Menu and Action4 and option gets no gamepad binding;
            // elsewhere, cancel is Action2 and option is Action4.
            if (PlatformUtils.IsTV)
            {
                m_cancel.AddDefaultBinding(InputControlType.Menu);
                m_cancel.AddDefaultBinding(InputControlType.Action4);
            }
            else
            {
                m_cancel.AddDefaultBinding(InputControlType.Action2);

                m_option.AddDefaultBinding(InputControlType.Action4);
            }

            m_extra.AddDefaultBinding(InputControlType.Action3);

            m_start.AddDefaultBinding(InputControlType.Start);
            m_start.AddDefaultBinding(InputControlType.Options);

            m_leftBumper.AddDefaultBinding(InputControlType.LeftBumper);

            m_rightBumper.AddDefaultBinding(InputControlType.RightBumper);
        }

        /// <summary>
        /// Each of the eleven callbacks gains the listener's handler; adding the same listener
        /// twice makes it receive every input twice until it is removed twice.
        /// </summary>
        public void AddListener(INavListener p_listener)
        {
            m_onNavUp += p_listener.OnNavUp;
            m_onNavDown += p_listener.OnNavDown;
            m_onNavLeft += p_listener.OnNavLeft;
            m_onNavRight += p_listener.OnNavRight;

            m_onNavConfirm += p_listener.OnNavConfirm;
            m_onNavCancel += p_listener.OnNavCancel;
            m_onNavOption += p_listener.OnNavOption;
            m_onNavExtra += p_listener.OnNavExtra;
            
            m_onNavStart += p_listener.OnNavStart;
            m_onNavLeftBumper += p_listener.OnNavLeftBumper;
            m_onNavRightBumper += p_listener.OnNavRightBumper;
        }

        public void RemoveListener(INavListener p_listener)
        {
            m_onNavUp -= p_listener.OnNavUp;
            m_onNavDown -= p_listener.OnNavDown;
            m_onNavLeft -= p_listener.OnNavLeft;
            m_onNavRight -= p_listener.OnNavRight;

            m_onNavConfirm -= p_listener.OnNavConfirm;
            m_onNavCancel -= p_listener.OnNavCancel;
            m_onNavOption -= p_listener.OnNavOption;
            m_onNavExtra -= p_listener.OnNavExtra;
            
            m_onNavStart -= p_listener.OnNavStart;
            m_onNavLeftBumper -= p_listener.OnNavLeftBumper;
            m_onNavRightBumper -= p_listener.OnNavRightBumper;
        }

        public void CheckActions()
        {
            // The whole pass, keyboard included, is skipped for 0.2 s after any pass that fired a
            // callback.
            if (Time.timeSinceLevelLoad > (m_lastInputTime + m_inputDelay))
            {
                // Order matters, because the value comparisons in ProcessAction depend on which
                // actions were already accepted in this pass.
                ProcessAction(m_up, KeyCode.UpArrow, m_onNavUp);
                ProcessAction(m_down, KeyCode.DownArrow, m_onNavDown);
                ProcessAction(m_left, KeyCode.LeftArrow, m_onNavLeft);
                ProcessAction(m_right, KeyCode.RightArrow, m_onNavRight);

                ProcessAction(m_confirm, KeyCode.Return, m_onNavConfirm);
                ProcessAction(m_cancel, KeyCode.Escape, m_onNavCancel);
                ProcessAction(m_option, KeyCode.O, m_onNavOption);
                ProcessAction(m_extra, KeyCode.K, m_onNavExtra);

                ProcessAction(m_start, KeyCode.Pause, m_onNavStart);
                ProcessAction(m_leftBumper, KeyCode.I, m_onNavLeftBumper);
                ProcessAction(m_rightBumper, KeyCode.P, m_onNavRightBumper);

                ProcessActionResult();
            }
        }

        private void ProcessAction(PlayerAction p_playerAction, KeyCode p_keyCode, Action p_callback)
        {
            // An action with no listener is not checked at all.
            if (p_callback != null)
            {
                // Actions for a controller device.
                if (p_playerAction.WasPressed || Input.GetKeyDown(p_keyCode))
                {
                    // Handle simultaneous axis-based inputs for moving in diagonal directions.
                    if (p_playerAction.WasPressed)
                    {
                        // Trace: up pressed at 0.9 with nothing accepted yet (0) gives 0.9 > 0, so
                        // the list becomes [up] and the bar is 0.9. Right then pressed at 0.5
                        // fails 0.5 > 2.7 but passes 0.9 < 1.5, so right is added as a diagonal.
                        // Right at 0.2 fails both tests (0.9 < 0.6 is false) and is dropped. A
                        // later press above three times the bar clears earlier entries.
                        if (p_playerAction.Value > m_lastInputActionValue * 3f)
                        {
                            m_callbackList.Clear();
                            m_callbackList.Add(p_callback);
                            m_lastInputActionValue = p_playerAction.Value;
                        }
                        else if (m_lastInputActionValue < p_playerAction.Value * 3f)
                        {
                            m_callbackList.Add(p_callback);

                            if (p_playerAction.Value > m_lastInputActionValue)
                            {
                                m_lastInputActionValue = p_playerAction.Value;
                            }
                        }
                    }
                    // Actions for a keyboard (Use a small temporary value to ensure there is no conflict in value comparison.)
                    else
                    {
                        m_callbackList.Add(p_callback);
                        // Any later stick press in the same pass above 0.3 exceeds three times
                        // this value and clears the keyboard entries queued so far.
                        m_lastInputActionValue = 0.1f;
                    }
                }
            }
        }

        /// <summary>
        /// Only a pass that fires something starts the cooldown.
        /// </summary>
        private void ProcessActionResult()
        {
            if (m_callbackList.Count > 0)
            {
                m_lastInputTime = Time.timeSinceLevelLoad;
            }

            m_lastInputActionValue = 0f;

            // Each entry is removed before it runs, and entries run in the order they were
            // collected.
            while (m_callbackList.Count > 0)
            {
                Action callback = m_callbackList[0];
                m_callbackList.RemoveAt(0);
                callback();
            }
        }
    }

    /// <summary>
    /// Inspector-set defaults a context falls back to when its active control does not handle an
    /// input; null entries are skipped, and for the four directions a null entry lets the grid move
    /// instead.
    /// </summary>
    [Serializable]
    public class UINavActionGroup
    {
        public UINavAction ConfirmAction;
        public UINavAction CancelAction;
        public UINavAction OptionAction;
        public UINavAction ExtraAction;
        
        public UINavAction UpAction;
        public UINavAction DownAction;
        public UINavAction LeftAction;
        public UINavAction RightAction;

        public UINavAction StartAction;
        public UINavAction LeftBumperAction;
        public UINavAction RightBumperAction;
    }
}
