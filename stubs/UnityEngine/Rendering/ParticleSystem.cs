// Stand-in for the Unity engine's UnityEngine.ParticleSystem: plays for its duration in game time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Looping = true;
        [System.NonSerialized] float started_at;
        [System.NonSerialized] bool playing;

        // Like the engine's module: a handle whose setters change the system itself.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.m_Duration; set => system.m_Duration = value; }
            public bool loop { get => system.m_Looping; set => system.m_Looping = value; }
        }

        public MainModule main => new MainModule(this);
        public bool isPlaying => playing && (m_Looping || Time.time < started_at + m_Duration);
        public float time => isPlaying ? (Time.time - started_at) % Mathf.Max(m_Duration, 1e-6f) : 0f;

        public void Play() { playing = true; started_at = Time.time; }
        public void Stop() { playing = false; }
    }
}
