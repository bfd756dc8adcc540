// Stand-in for Unity's legacy Animation (with AnimationState, AnimationClip, WrapMode) and the
// Animator (parameters, states, AnimatorStateInfo). No bones move: they keep the states and values
// the game sets and advance the playing state's time each frame, answering isPlaying, time and
// normalizedTime from it. A state played by name is made on demand, with its clip's length (1 s by default).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] WrapMode m_WrapMode;
        [SerializeField] bool m_PlayAutomatically = true;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }

        public AnimationState this[string name] { get { return State(name, false); } }

        AnimationState State(string name, bool create)
        {
            AnimationState s = m_States.Find(x => x.name == name);
            if (s != null || !create && m_Clips.Find(c => c != null && c.name == name) == null) return s;
            AnimationClip c2 = m_Clips.Find(c => c != null && c.name == name) ?? (m_Clip != null && m_Clip.name == name ? m_Clip : new AnimationClip { name = name });
            s = new AnimationState { name = name, clip = c2, wrapMode = c2.wrapMode != WrapMode.Default ? c2.wrapMode : m_WrapMode };
            m_States.Add(s);
            return s;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationClip c = new AnimationClip { name = newName, length = clip.length, wrapMode = clip.wrapMode };
            m_Clips.Add(c);
        }
        public AnimationClip GetClip(string name) { return m_Clips.Find(c => c != null && c.name == name); }
        public int GetClipCount() { return m_Clips.Count; }

        public bool Play() { return m_Clip != null && Play(m_Clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// The mode is ignored and every other state is stopped, even on other layers, whereas
        /// Unity's StopSameLayer stops only the same layer; a name with no clip still gets a new 1
        /// s state and true, whereas Unity returns false.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation, true);
            foreach (AnimationState o in m_States) if (o != s) o.enabled = false;
            s.enabled = true;
            s.time = 0f;
            s.weight = 1f;
            return true;
        }
        /// <summary>
        /// All three CrossFade overloads switch abruptly, like Play, ignoring fadeLength and mode,
        /// whereas Unity blends the weights over fadeLength.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        /// <summary>
        /// PlayQueued starts the clip at once, stopping every other state, whereas Unity's
        /// PlayQueued waits until the playing animations end and returns a new queued copy of the
        /// state.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }

        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
        public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
        /// <summary>
        /// Does nothing, whereas Unity applies the enabled states at their current time to the
        /// object at once.
        /// </summary>
        public void Sample() { }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

        internal override bool HasEngineUpdate { get { return true; } }

        internal override void EngineUpdate(float dt)
        {
            if (!enabled) return;
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : m_WrapMode;
                if ((w == WrapMode.Default || w == WrapMode.Once) && s.time >= s.length) { s.enabled = false; s.time = 0f; }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length, m_Speed;
        internal bool m_Loop;

        public bool IsName(string name) { return name == m_Name || (m_Name != null && name.EndsWith("." + m_Name)); }
        public int nameHash { get { return Animator.StringToHash(m_Name ?? string.Empty); } }
        public int shortNameHash { get { return nameHash; } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public bool loop { get { return m_Loop; } }
        /// <summary>
        /// Always false here, whereas Unity compares the argument with the current state's tag.
        /// </summary>
        public bool IsTag(string tag) { return false; }
    }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        [SerializeField] bool m_ApplyRootMotion;
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        string m_State = string.Empty;
        float m_StateTime;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public bool applyRootMotion { get { return m_ApplyRootMotion; } set { m_ApplyRootMotion = value; } }
        public AnimatorCullingMode cullingMode { get; set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();

        /// <summary>Layers known to this animator: the base layer and those given a weight.</summary>
        public int layerCount { get { int n = 1; foreach (int l in m_LayerWeights.Keys) n = Math.Max(n, l + 1); return n; } }
        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : layerIndex == 0 ? 1f : 0f; }

        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        /// <summary>
        /// No transitions exist here, so a trigger stays set and reads true through GetBool until
        /// ResetTrigger, whereas Unity clears it when a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params.Remove(name); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName ?? string.Empty;
            // Unity's default of negative infinity keeps an already playing state at its current
            // time; here it restarts at 0, and so does any other call.
            m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // The layer index is ignored and one state serves every layer; length is always 1 and
            // loop always false, whereas Unity reports the clip's length and loop setting.
            return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = m_StateTime, m_Length = 1f, m_Speed = m_Speed };
        }

        internal override bool HasEngineUpdate { get { return true; } }
        internal override void EngineUpdate(float dt) { if (enabled) m_StateTime += dt * m_Speed; }
    }
}
