// Stand-in for UnityEngine.Time: game time advanced by EngineLoop.Step at the host's fixed step
// (deltaTime is fixedDeltaTime inside FixedUpdate). Real time is the same simulated clock, unscaled.
namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        static bool inFixed;
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta * timeScale; } }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        static float levelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            // The step is taken whole; Unity caps a frame's game-time step at
            // Time.maximumDeltaTime.
            frameDelta = dt;
            time += dt * timeScale;
            unscaledTime += dt;
        }
        internal static void BeginFixed() { inFixed = true; fixedTime += fixedDeltaTime; }
        internal static void EndFixed() { inFixed = false; }
        internal static void LevelLoaded() { levelLoadTime = time; }
        internal static void Reset()
        {
            time = unscaledTime = fixedTime = frameDelta = levelLoadTime = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixed = false;
        }
    }
}
