// Stand-in for InControl.PlayerActionSet: a set of named actions, read from the devices it includes and does not exclude.
using System.Collections.Generic;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        /// <summary>When not empty, only these devices drive the set's actions.</summary>
        public List<InputDevice> IncludeDevices { get; } = new List<InputDevice>();

        public List<InputDevice> ExcludeDevices { get; } = new List<InputDevice>();

        protected PlayerAction CreatePlayerAction(string p_name)
        {
            return new PlayerAction(this);
        }

        /// <summary>An axis from the negative action (-1) to the positive one (1).</summary>
        protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction p_negativeAction, PlayerAction p_positiveAction)
        {
            return new PlayerOneAxisAction(p_negativeAction, p_positiveAction);
        }

        internal bool Reads(InputDevice p_device)
        {
            return (IncludeDevices.Count == 0 || IncludeDevices.Contains(p_device)) && !ExcludeDevices.Contains(p_device);
        }
    }
}
