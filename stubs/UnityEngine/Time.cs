// Stand-in for Unity's UnityEngine.Time: game time that the engine's frame loop advances by a fixed
// step (1/30 s, scaled by timeScale) each frame; nothing ever sleeps.
namespace UnityEngine
{
    public static class Time
    {
        private static float mTimeScale = 1f;

        // Sums are kept in double so that long runs do not drift.
        private static double mTime;
        private static double mUnscaledTime;
        private static double mLevelTime;

        public static float time
        {
            get { return (float)mTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)mUnscaledTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)mLevelTime; }
        }

        // Scaled game time at full precision, for the engine's timers.
        internal static double exactTime
        {
            get { return mTime; }
        }

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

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
            mTime += (1.0 / 30.0) * mTimeScale;
            mUnscaledTime += 1.0 / 30.0;
            mLevelTime += (1.0 / 30.0) * mTimeScale;
        }

        internal static void LevelLoaded()
        {
            mLevelTime = 0.0;
        }

        internal static void ResetClock()
        {
            mTime = 0.0;
            mUnscaledTime = 0.0;
            mLevelTime = 0.0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            mTimeScale = 1f;
        }
    }
}
