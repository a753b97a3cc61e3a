// Stand-in for UnityEngine.KeyCode: the keys the host can press, by name.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return,
        Escape,
        Space,
        Pause,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        I,
        K,
        O,
        P
    }
}
