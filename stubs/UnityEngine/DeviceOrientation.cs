// Stand-in for UnityEngine.DeviceOrientation: how the device is held.
namespace UnityEngine
{
    public enum DeviceOrientation
    {
        LandscapeLeft = 3
    }
}
