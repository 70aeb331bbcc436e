// Stands in for UnityEngine.Time: the frame loop's clock, advancing by a fixed step each frame so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return (float)Engine.deltaTime; } }
        public static float unscaledTime { get { return (float)Engine.unscaledTime; } }
        public static float unscaledDeltaTime { get { return Engine.frameCount == 0 ? 0f : Engine.FrameTime; } }
        /// <summary>
        /// There is no smoothing here: this is the same as deltaTime.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Unity advances this in fixed steps; here it is just time.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float timeSinceLevelLoad { get { return (float)(Engine.time - Engine.levelLoadTime); } }
        public static float realtimeSinceStartup { get { return (float)Engine.unscaledTime; } }
        internal static double realtimeSinceStartupDouble { get { return Engine.unscaledTime; } }
        public static int frameCount { get { return Engine.frameCount; } }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int captureFramerate { get; set; }
    }
}
