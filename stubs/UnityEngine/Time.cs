// Stand-in for part of the Unity engine: Time, advanced by the host's frame loop (EngineHost.Step).
namespace UnityEngine
{
    public static partial class Time
    {
        static float delta;
        internal static bool inFixedStep;
        internal static float fixedAccumulator;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            delta = dt * timeScale;
            time += delta;
            unscaledTime += dt;
            // Advances only by each frame's dt here, whereas Unity reads it from the real clock.
            realtimeSinceStartup += dt;
            fixedAccumulator += delta;
        }

        internal static void Reset()
        {
            delta = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = fixedAccumulator = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }
}
