// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's input event system; the host's clicks go through Player.Click.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
