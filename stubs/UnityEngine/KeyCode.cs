// Stand-in for UnityEngine.KeyCode: the keys the host can press, by name.
namespace UnityEngine
{
    public enum KeyCode
    {
        Return,
        Escape,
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
