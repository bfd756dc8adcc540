// Stand-in for Unity's ParticleSystem: no particles; it keeps its settings and plays for its
// duration (or until stopped when it loops), answering isPlaying/isStopped/isPaused.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 5f;
        [SerializeField] bool m_Loop = true;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_PlaybackSpeed = 1f;
        bool m_Playing, m_Paused;
        float m_Time;

        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float playbackSpeed { get { return m_PlaybackSpeed; } set { m_PlaybackSpeed = value; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public bool isPlaying { get { return m_Playing; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }
        /// <summary>
        /// Always 0 in this stub, where Unity counts the live particles.
        /// </summary>
        public int particleCount { get { return 0; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, p => { p.m_Playing = true; p.m_Paused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForEach(withChildren, p => { p.m_Playing = false; p.m_Paused = false; p.m_Time = 0f; }); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { ForEach(withChildren, p => { if (p.m_Playing) { p.m_Playing = false; p.m_Paused = true; } }); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        public bool IsAlive() { return m_Playing; }

        void ForEach(bool withChildren, System.Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) action(p);
        }

        internal override bool HasEngineUpdate { get { return true; } }
        internal override void EngineUpdate(float dt)
        {
            if (!m_Playing) return;
            m_Time += dt * m_PlaybackSpeed;
            if (m_Time >= m_Duration) { if (m_Loop && m_Duration > 0f) m_Time %= m_Duration; else { m_Playing = false; m_Time = 0f; } }
        }
    }
}
