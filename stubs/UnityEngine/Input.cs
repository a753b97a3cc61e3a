// Stand-in for UnityEngine.Input: the keys that the host presses and the arrow axes they make; the device is in landscape, flat unless the host tilts it.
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

        /// <summary>"Horizontal" from the left and right arrows, "Vertical" from the down and up arrows: -1, 0 or 1 (the keys are fully on or off).</summary>
        public static float GetAxis(string p_axis)
        {
            switch (p_axis)
            {
                case "Horizontal":
                    return (GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) ? 1f : 0f);
                default:
                    throw new System.ArgumentException("Input Axis " + p_axis + " is not setup.");
            }
        }

        /// <summary>Gravity as the device feels it: straight down through the screen while it lies flat, with a sideways part once the host tilts it.</summary>
        public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);

        /// <summary>The host's screen is landscape.</summary>
        public static DeviceOrientation deviceOrientation
        {
            get { return DeviceOrientation.LandscapeLeft; }
        }
    }
}
