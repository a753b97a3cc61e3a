// Stand-in for UnityEngine.PlayMode: which other clips Animation.Play stops; the stand-in plays one clip at a time.
namespace UnityEngine
{
    public enum PlayMode
    {
        StopAll = 4
    }
}
