// Stand-in for UnityEngine (Unity engine): Time, advanced by EngineHost one fixed frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        internal static int s_FrameCount;
        internal static double s_Time;
        internal static bool s_InFixedStep;

        public static float timeScale { get; set; } = 1f;

        // Inside FixedUpdate deltaTime is fixedDeltaTime, as in Unity.
        public static float deltaTime
        {
            get { return s_InFixedStep ? fixedDeltaTime : EngineHost.FrameTime * timeScale; }
        }

        /// <summary>
        /// Read-only and always the host's frame length in this stub, while Unity lets code set
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return EngineHost.FrameTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return EngineHost.FrameTime; }
        }

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_Time += EngineHost.FrameTime * timeScale;
        }

        internal static void Reset()
        {
            s_FrameCount = 0;
            s_Time = 0;
            s_InFixedStep = false;
            timeScale = 1f;
        }
    }
}
