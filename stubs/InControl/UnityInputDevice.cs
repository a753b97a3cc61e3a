// Stand-in for InControl.UnityInputDevice: a device described by a profile; no such device is attached, so it gives no input.
namespace InControl
{
    public class UnityInputDevice : InputDevice
    {
        public UnityInputDevice(UnityInputDeviceProfileBase p_profile)
        {
        }
    }
}
