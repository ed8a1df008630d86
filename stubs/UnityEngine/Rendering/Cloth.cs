// Stand-in for the Unity engine's UnityEngine.Cloth.
namespace UnityEngine
{
    public class Cloth : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }
}
