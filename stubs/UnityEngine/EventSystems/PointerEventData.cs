// Stand-in for UnityEngine.EventSystems' event data: what an input event carries.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, whereas Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem p_eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem p_eventSystem) : base(p_eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData p_eventData);
    }
}
