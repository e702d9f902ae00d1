// Stand-in for the Unity engine (UnityEngine.Time): simulated clock advanced by EngineLoop, a fixed
// 1/60 s per frame unscaled, deltaTime scaled by timeScale.
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static double s_Time;
        private static double s_UnscaledTime;
        private static int s_FrameCount;
        private static float s_TimeScale = 1f;
        private static double s_LevelLoadTime;

        public static float time => (float)s_Time;

        public static double timeAsDouble => s_Time;

        public static float unscaledTime => (float)s_UnscaledTime;

        /// <summary>Simulated, like every clock here: unscaled seconds since the loop started.</summary>
        public static float realtimeSinceStartup => (float)s_UnscaledTime;

        public static double realtimeSinceStartupAsDouble => s_UnscaledTime;

        public static float deltaTime => EngineLoop.FrameSeconds * s_TimeScale;

        public static float unscaledDeltaTime => EngineLoop.FrameSeconds;

        /// <summary>
        /// Starts at one frame's length, where Unity's default fixed step is 0.02 s.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameSeconds;

        public static int frameCount => s_FrameCount;

        public static float timeScale
        {
            get => s_TimeScale;
            set
            {
                // Only negative and NaN values are refused here; Unity also refuses values above
                // 100, which this stub keeps.
                if (value < 0f || float.IsNaN(value))
                {
                    Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                    return;
                }
                s_TimeScale = value;
            }
        }

        internal static void AdvanceFrame(float unscaledSeconds)
        {
            s_FrameCount++;
            s_UnscaledTime += unscaledSeconds;
            s_Time += unscaledSeconds * s_TimeScale;
        }

        internal static void MarkLevelLoad()
        {
            s_LevelLoadTime = s_Time;
        }

        internal static void ResetClock()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_LevelLoadTime = 0;
            fixedDeltaTime = EngineLoop.FrameSeconds;
        }
    }
}
