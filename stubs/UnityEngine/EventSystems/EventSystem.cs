// Stand-in for the Unity engine's UnityEngine.EventSystems.EventSystem.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { if (current == null) current = this; }
        /// <summary>
        /// Unlike Unity, no other enabled EventSystem takes over as current in this stub.
        /// </summary>
        void OnDisable() { if (current == this) current = null; }
    }
}
