// Stand-in for UnityEngine.TextureFormat: the pixel formats the game asks for.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
    }
}
