// Stand-in for UnityEngine.Time: simulated time, advanced by the host one frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        static float scale = 1;
        // A value below 0 is refused with an error, as in the engine.
        public static float timeScale { get { return scale; } set { if (value < 0) Debug.LogError("Time.timeScale is out of range. It needs to be 0 or more."); else scale = value; } }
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
            scale = 1;
            frameCount = 0;
        }
    }
}
