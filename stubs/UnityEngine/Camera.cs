// Stand-in for UnityEngine.Camera: a camera placed in the scene; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
