// Stand-in for InControl.InputManager: the attached devices and their events; the host's virtual pad is attached when it is first used.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
    public static class InputManager
    {
        private static readonly List<InputDevice> s_devices = new List<InputDevice>();

        public static event Action<InputDevice> OnDeviceAttached;

        public static event Action<InputDevice> OnDeviceDetached;

        /// <summary>The attached devices: the virtual pad once it has been used.</summary>
        public static ReadOnlyCollection<InputDevice> Devices
        {
            get { return s_devices.AsReadOnly(); }
        }

        /// <summary>A button of the virtual pad went down: the first time, the pad is attached.</summary>
        internal static void PadUsed()
        {
            if (!s_devices.Contains(InputDevice.VirtualPad))
            {
                s_devices.Add(InputDevice.VirtualPad);
                OnDeviceAttached?.Invoke(InputDevice.VirtualPad);
            }
        }

        /// <summary>The pad goes (its listeners hear it), then the listeners are forgotten.</summary>
        internal static void Reset()
        {
            if (s_devices.Remove(InputDevice.VirtualPad))
            {
                OnDeviceDetached?.Invoke(InputDevice.VirtualPad);
            }
            OnDeviceAttached = null;
            OnDeviceDetached = null;
        }
    }
}
