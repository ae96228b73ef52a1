// Stand-in for UnityEngine's Time (Unity engine, not available here): frame clock advanced by EngineLoop.Frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled;
        internal static float s_Delta, s_UnscaledDelta;
        internal static int s_Frame;
        static float s_Scale = 1;

        public static float time => (float)s_Time;
        public static float deltaTime => s_Delta;
        public static int frameCount => s_Frame;
        public static float timeScale { get => s_Scale; set => s_Scale = value < 0 ? 0 : value; }

        internal static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;

        internal static void Advance()
        {
            // Each frame here advances by exactly 1/FrameRate seconds (1/60 by default), whereas
            // Unity measures the real time between frames.
            s_UnscaledDelta = 1f / FrameRate;
            s_Delta = s_UnscaledDelta * s_Scale;
            s_Time += s_Delta;
            s_Unscaled += s_UnscaledDelta;
            s_Frame++;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = 0;
            s_Delta = s_UnscaledDelta = 0;
            s_Frame = 0;
            s_Scale = 1;
        }
    }
}
