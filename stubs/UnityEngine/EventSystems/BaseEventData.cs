// Stand-in for the Unity engine's UnityEngine.EventSystems.BaseEventData.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        readonly EventSystem event_system;

        public BaseEventData(EventSystem eventSystem) { event_system = eventSystem; }
    }
}
