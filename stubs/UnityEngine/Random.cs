// Stand-in for UnityEngine's Random (Unity engine, not available here): seeded pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        // A float in [0, 1], both ends included.
        public static float value => (float)(rng.Next(0, 0x1000001) / (double)0x1000000);
        // Float range includes max; int range excludes max (returns min when max <= min).
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}
