// Stand-in for UnityEngine's Time (engine stand-in, not the real engine).
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        static float unscaledFrameDelta;
        static bool inFixed;
        static float scale = 1f;

        /// <summary>
        /// Stays the frame clock inside fixed steps here, while Unity returns fixedTime there.
        /// </summary>
        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float fixedTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return inFixed ? fixedDeltaTime : frameDelta; }
        }

        public static float unscaledDeltaTime
        {
            get { return unscaledFrameDelta; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        // The clock is the player's own: real time is the unscaled frame time summed.
        public static float realtimeSinceStartup
        {
            get { return unscaledTime; }
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledFrameDelta = step;
            frameDelta = step * scale;
            time += frameDelta;
            unscaledTime += step;
        }

        internal static void BeginFixed()
        {
            fixedTime += fixedDeltaTime;
            inFixed = true;
        }

        internal static void EndFixed()
        {
            inFixed = false;
        }

        internal static void Reset()
        {
            frameDelta = 0f;
            unscaledFrameDelta = 0f;
            inFixed = false;
            scale = 1f;
            time = 0f;
            unscaledTime = 0f;
            fixedTime = 0f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
