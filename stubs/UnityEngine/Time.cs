// Stand-in for UnityEngine.Time (Unity engine): frame time, scaled by timeScale, and unscaled time.
namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount { get; private set; }

        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * _timeScale;
            time += deltaTime;
        }

        internal static void Clear()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            _timeScale = 1f;
        }
    }
}
