// Stand-in for UnityEngine.WrapMode: how an animation goes on past its end.
namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2
    }
}
