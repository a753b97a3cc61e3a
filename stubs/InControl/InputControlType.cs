// Stand-in for InControl.InputControlType: the controls of a gamepad, by the names the host's pad command uses.
namespace InControl
{
    public enum InputControlType
    {
        Action1,
        Action2,
        Action3,
        Action4,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        LeftStickUp,
        LeftStickDown,
        LeftStickLeft,
        LeftStickRight,
        LeftBumper,
        RightBumper,
        RightTrigger,
        Start,
        Options,
        Menu
    }
}
