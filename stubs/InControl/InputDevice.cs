// Stand-in for InControl.InputDevice: an input device; the host's virtual pad is the only one that gives input.
namespace InControl
{
    public class InputDevice
    {
        /// <summary>The host's virtual gamepad, fed through UnityEngine.StandIn.Player ("pad:Action1").</summary>
        internal static readonly InputDevice VirtualPad = new InputDevice();
    }
}
