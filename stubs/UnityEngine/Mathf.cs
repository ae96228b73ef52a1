// Stand-in for UnityEngine's Mathf (Unity engine, not available here): float math helpers.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = MathF.PI, Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;

        public static float Abs(float f) => MathF.Abs(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
        // Math.Round rounds halves to even, as Unity's Mathf.Round does.
        public static float Round(float f) => MathF.Round(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        // t going 0 .. length .. 0 and again; negative t continues backwards the same way.
        public static float PingPong(float t, float length)
        {
            t -= MathF.Floor(t / (length * 2f)) * length * 2f;
            return length - MathF.Abs(t - length);
        }
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }
}
