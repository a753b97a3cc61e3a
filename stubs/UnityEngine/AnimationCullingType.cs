// Stand-in for UnityEngine.AnimationCullingType: when an Animation stops off screen; kept as plain state.
namespace UnityEngine
{
    public enum AnimationCullingType
    {
    }
}
