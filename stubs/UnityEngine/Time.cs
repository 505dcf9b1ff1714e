// Stand-in for Unity's UnityEngine.Time: game time that the engine's frame loop advances by a fixed
// step (1/30 s, scaled by timeScale) each frame; nothing ever sleeps.
namespace UnityEngine
{
    public static class Time
    {
        private static float mTimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }

        public static float fixedDeltaTime
        {
            get { return Engine.FrameTime; }
        }

        public static float timeScale
        {
            get { return mTimeScale; }
            set { mTimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * mTimeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void LevelLoaded()
        {
            timeSinceLevelLoad = 0f;
        }

        internal static void ResetClock()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            timeSinceLevelLoad = 0f;
            frameCount = 0;
            mTimeScale = 1f;
        }
    }
}
