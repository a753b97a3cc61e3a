// Stand-in for UnityEngine.Sprite: an image asset by name; nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
