// Stands in for Unity's Random: a seedable generator (Host.Seed sets the seed).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        internal static void SetSeed(int seed) { generator = new System.Random(seed); }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * generator.Next(0x1000001) / 0x1000000; }

        // max excluded; min when the range is empty.
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }
}
