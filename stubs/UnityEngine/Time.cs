// Stand-in for UnityEngine.Time: fixed frames of 1/30 s; deltaTime and time follow timeScale.
namespace UnityEngine
{
    /// <summary>
    /// Game time moves only when Advance runs, one fixed frame per call, never with real time; at
    /// timeScale 0.5 each frame adds 1/60 s.
    /// </summary>
    public static class Time
    {
        public const float FrameLength = 1f / 30f;

        private static float s_timeScale = 1f;
        internal static double s_time;
        internal static double s_levelLoadTime;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return (float)s_time; }
        }

        /// <summary>Game time since the last scene was loaded.</summary>
        public static float timeSinceLevelLoad
        {
            get { return (float)(s_time - s_levelLoadTime); }
        }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = FrameLength * s_timeScale;
            s_time += deltaTime;
        }

        internal static void Reset()
        {
            s_timeScale = 1f;
            s_time = s_levelLoadTime = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
