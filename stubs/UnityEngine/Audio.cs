// Stand-in for UnityEngine (Unity's engine API): AudioSource and AudioClip; nothing is heard, but a source plays for its clip's length in game time. Written for this project from its callers.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_StartTime;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        // True from Play until the clip's length has passed (a looping clip plays until Stop).
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.time < m_StartTime + clip.length); }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_StartTime = Time.time + delay;
        }

        public void Stop() { m_Playing = false; }
    }
}
