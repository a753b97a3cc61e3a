// Stand-in for UnityEngine.Font: a font asset by name; nothing is drawn.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
