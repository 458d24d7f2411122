// Stand-in for the engine's Random (not the engine): a seedable xorshift generator; int Range excludes max, float Range includes it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;

        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            // Spread the seed over the four words of state (never all zero).
            uint v = (uint)seed;
            s0 = v = v * 1812433253u + 1u;
            s1 = v = v * 1812433253u + 1u;
            s2 = v = v * 1812433253u + 1u;
            s3 = v = v * 1812433253u + 1u;
            if ((s0 | s1 | s2 | s3) == 0u) s0 = 1u;
        }

        static uint NextUInt()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0..1, both ends included.
        public static float value => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFFu;

        public static float Range(float min, float max) => min + (max - min) * value;

        // min..max-1; min when max == min; when max < min, a value in max+1..min.
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(NextUInt() % (ulong)((long)max - min)));
            if (min > max) return (int)(min - (long)(NextUInt() % (ulong)((long)min - max)));
            return min;
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), phi = Range(0f, 2f * MathF.PI);
                float r = MathF.Sqrt(MathF.Max(0f, 1f - z * z));
                return new Vector3(r * MathF.Cos(phi), r * MathF.Sin(phi), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * MathF.Cbrt(value);

        // A uniformly random rotation.
        public static Quaternion rotation
        {
            get
            {
                float u1 = value, u2 = Range(0f, 2f * MathF.PI), u3 = Range(0f, 2f * MathF.PI);
                float a = MathF.Sqrt(1f - u1), b = MathF.Sqrt(u1);
                return new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
            }
        }
    }
}
