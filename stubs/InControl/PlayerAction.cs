// Stand-in for InControl.PlayerAction: an action bound to gamepad controls, read from the host's virtual pad when its set reads that device.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace InControl
{
    public class PlayerAction
    {
        private readonly List<InputControlType> m_bindings = new List<InputControlType>();
        private readonly PlayerActionSet m_owner;

        internal PlayerAction(PlayerActionSet p_owner)
        {
            m_owner = p_owner;
        }

        public void AddDefaultBinding(InputControlType p_control)
        {
            m_bindings.Add(p_control);
        }

        public void ClearBindings()
        {
            m_bindings.Clear();
        }

        private bool Any(System.Func<string, bool> p_test)
        {
            return m_owner.Reads(InputDevice.VirtualPad) && m_bindings.Exists(c => p_test("pad:" + c));
        }

        /// <summary>A bound control went down this frame.</summary>
        public bool WasPressed
        {
            get { return Any(InputState.WentDown); }
        }

        /// <summary>1 while a bound control is held (the virtual pad's controls are fully on or off), else 0.</summary>
        public float Value
        {
            get { return Any(InputState.IsHeld) ? 1f : 0f; }
        }
    }
}
