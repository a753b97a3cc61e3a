// Stand-in for UnityEngine.Input: the keys that the host presses.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode p_key)
        {
            return InputState.IsHeld(p_key.ToString());
        }

        public static bool GetKeyDown(KeyCode p_key)
        {
            return InputState.WentDown(p_key.ToString());
        }
    }
}
