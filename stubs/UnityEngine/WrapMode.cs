// Stand-in for UnityEngine.WrapMode: how an animation goes on past its end.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2
    }
}
