// Stand-in for UnityEngine.EventSystems.EventTriggerType: the events an EventTrigger entry answers.
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Submit = 15
    }
}
