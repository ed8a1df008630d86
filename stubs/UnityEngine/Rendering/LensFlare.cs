// Stand-in for the Unity engine's UnityEngine.LensFlare.
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] float m_Brightness = 1f;

        public Color color { get => m_Color; set => m_Color = value; }
        public float brightness { get => m_Brightness; set => m_Brightness = value; }
    }
}
