// Stand-in for UnityEngine.Time: simulated time, advanced by the host one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        internal static float time { get; private set; }
        internal static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = time = timeSinceLevelLoad = realtimeSinceStartup = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }
}
