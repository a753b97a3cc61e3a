// Stand-in for InControl.UnityInputDeviceProfileBase: the base of the profiles that describe known devices.
namespace InControl
{
    public abstract class UnityInputDeviceProfileBase
    {
    }
}
