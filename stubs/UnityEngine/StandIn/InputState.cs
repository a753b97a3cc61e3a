// Part of the engine stand-in: the keys and pad buttons that the host holds, as each frame sees them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    internal static class InputState
    {
        private static readonly HashSet<string> s_held = new HashSet<string>();
        private static readonly HashSet<string> s_pendingDown = new HashSet<string>();
        private static readonly HashSet<string> s_down = new HashSet<string>();

        /// <summary>Keys go by their KeyCode name, pad buttons by "pad:" and their control name.</summary>
        internal static void Hold(string p_name)
        {
            if (s_held.Add(p_name))
            {
                s_pendingDown.Add(p_name);
            }
        }

        internal static void Release(string p_name)
        {
            s_held.Remove(p_name);
        }

        internal static bool IsHeld(string p_name)
        {
            return s_held.Contains(p_name) || s_down.Contains(p_name);
        }

        internal static bool WentDown(string p_name)
        {
            return s_down.Contains(p_name);
        }

        internal static void BeginFrame()
        {
            s_down.Clear();
            s_down.UnionWith(s_pendingDown);
            s_pendingDown.Clear();
            if (s_down.Any(n => n.StartsWith("pad:")))
            {
                InControl.InputManager.PadUsed();
            }
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_pendingDown.Clear();
            s_down.Clear();
        }
    }
}
