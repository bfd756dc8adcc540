// Stand-in for Unity's AudioSource and AudioListener: nothing is heard; a source keeps its clip and
// settings, and plays for the clip's length (or until stopped when it loops).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        bool m_Playing;
        float m_Time;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool isPlaying { get { return m_Playing; } }
        public float time { get { return m_Time; } set { m_Time = value; } }

        public void Play() { m_Playing = m_Clip != null; m_Time = 0f; }
        /// <summary>
        /// The delay is ignored and the clip starts at once, whereas Unity waits the given number
        /// of samples.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// Does nothing and leaves isPlaying and time as they are, whereas Unity plays the clip
        /// once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { m_Playing = false; m_Time = 0f; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = m_Clip != null; }

        internal override bool HasEngineUpdate { get { return true; } }
        internal override void EngineUpdate(float dt)
        {
            if (!m_Playing || !enabled) return;
            m_Time += dt * m_Pitch;
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (m_Time >= length) { if (m_Loop && length > 0f) m_Time %= length; else { m_Playing = false; m_Time = 0f; } }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
