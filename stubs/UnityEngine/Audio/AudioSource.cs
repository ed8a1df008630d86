// Stand-in for the Unity engine's UnityEngine.AudioSource: a sound plays for its clip's length (over the pitch) in game time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] float m_MinDistance = 1f;
        [SerializeField] float m_MaxDistance = 500f;
        [System.NonSerialized] bool clip_playing;
        [System.NonSerialized] float clip_end, one_shots_end;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public float minDistance { get => m_MinDistance; set => m_MinDistance = value; }
        public float maxDistance { get => m_MaxDistance; set => m_MaxDistance = value; }

        public bool isPlaying => (clip_playing && (m_Loop || Time.time < clip_end)) || Time.time < one_shots_end;

        float duration(AudioClip c) => c.length / Mathf.Max(Mathf.Abs(m_Pitch), 1e-6f);

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled) return;
            clip_playing = true;
            clip_end = Time.time + duration(m_Clip);
        }

        /// <summary>
        /// volumeScale is ignored here because nothing is mixed; in Unity it scales this clip
        /// against the source's volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null || !isActiveAndEnabled) return;
            one_shots_end = Mathf.Max(one_shots_end, Time.time + duration(clip));
        }

        public void Stop() { clip_playing = false; one_shots_end = 0f; }
    }
}
