// Stand-in for UnityEngine.MeshRenderer: the renderer of a model (the congratulations trophy); nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
