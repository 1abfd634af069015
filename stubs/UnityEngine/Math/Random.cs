// Stand-in for Unity's UnityEngine.Random: one seeded generator (runs repeat); InitState reseeds; int Range excludes max.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private const int DefaultSeed = 12345;
        private static System.Random generator = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            // The same seed yields other numbers here than in Unity, which uses its own generator.
            generator = new System.Random(seed);
        }

        public static float value => generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return generator.Next(minInclusive, maxExclusive);
            }
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            return (int)(maxExclusive + 1L + generator.NextInt64((long)minInclusive - maxExclusive));
        }
    }
}
