// Stand-in for Unity's Time. Every frame advances a fixed 1/30 s of real time (so runs repeat);
// game time is that step times timeScale. FixedUpdate runs in steps of fixedDeltaTime.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 30f;
        internal static double s_Time, s_UnscaledTime;
        internal static bool s_InFixedStep;
        static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f;
        static int s_FrameCount;

        internal static void Advance()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = FrameStep;
            s_UnscaledTime += FrameStep;
            s_DeltaTime = FrameStep * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// This stub returns the simulated total of 1/30 s per frame, not wall-clock time as Unity
        /// does.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)s_Time; } }
        public static float fixedTime { get { return (float)s_Time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        /// <summary>
        /// This stub returns the plain scaled delta of the current frame, with no smoothing across
        /// frames as in Unity.
        /// </summary>
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }
    }
}
