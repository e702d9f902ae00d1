// Stand-in for the Unity engine (UnityEngine.Random): a seeded xorshift128 generator whose state is
// the serializable Random.State; Range(int, int) excludes max, Range(float, float) includes it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField]
            internal int s0;
            [SerializeField]
            internal int s1;
            [SerializeField]
            internal int s2;
            [SerializeField]
            internal int s3;
        }

        private static uint s_X;
        private static uint s_Y;
        private static uint s_Z;
        private static uint s_W;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            // Spread the seed over the four words (the multiplier of the Mersenne Twister's seeding).
            s_X = (uint)seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        private static uint NextUInt()
        {
            uint t = s_X ^ (s_X << 11);
            s_X = s_Y;
            s_Y = s_Z;
            s_Z = s_W;
            s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
            return s_W;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (NextUInt() & 0x7FFFFFu) / 8388607f;

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (maxExclusive > minInclusive)
            {
                uint span = (uint)((long)maxExclusive - minInclusive);
                return (int)(minInclusive + NextUInt() % span);
            }
            uint backSpan = (uint)((long)minInclusive - maxExclusive);
            return (int)(minInclusive - NextUInt() % backSpan);
        }
    }
}
