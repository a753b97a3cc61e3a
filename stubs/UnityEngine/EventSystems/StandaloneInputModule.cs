// Stand-in for UnityEngine.EventSystems.StandaloneInputModule: the event system's keyboard and mouse module; the host's input goes through Player, so it only has its enabled state.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : MonoBehaviour
    {
    }
}
