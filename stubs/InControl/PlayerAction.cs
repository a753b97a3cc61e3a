// Stand-in for InControl.PlayerAction: an action bound to gamepad controls, read from the host's virtual pad.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace InControl
{
    public class PlayerAction
    {
        private readonly List<InputControlType> m_bindings = new List<InputControlType>();

        public void AddDefaultBinding(InputControlType p_control)
        {
            m_bindings.Add(p_control);
        }

        /// <summary>A bound control went down this frame.</summary>
        public bool WasPressed
        {
            get { return m_bindings.Exists(c => InputState.WentDown("pad:" + c)); }
        }

        /// <summary>1 while a bound control is held (the virtual pad's controls are fully on or off), else 0.</summary>
        public float Value
        {
            get { return m_bindings.Exists(c => InputState.IsHeld("pad:" + c)) ? 1f : 0f; }
        }
    }
}
