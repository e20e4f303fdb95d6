// Stand-in for UnityEngine.Random (Unity is not available here); written from Unity's documented behaviour.
namespace UnityEngine
{
    // A xorshift128 generator whose whole state is four 32-bit words, readable and writable through
    // `state` so a saved state reproduces the same sequence.
    public static class Random
    {
        [System.Serializable]
        public struct State
        {
            [SerializeField] private int s0;
            [SerializeField] private int s1;
            [SerializeField] private int s2;
            [SerializeField] private int s3;

            internal State(uint a, uint b, uint c, uint d)
            {
                s0 = (int)a;
                s1 = (int)b;
                s2 = (int)c;
                s3 = (int)d;
            }

            internal void Get(out uint a, out uint b, out uint c, out uint d)
            {
                a = (uint)s0;
                b = (uint)s1;
                c = (uint)s2;
                d = (uint)s3;
            }
        }

        private static uint s_X;
        private static uint s_Y;
        private static uint s_Z;
        private static uint s_W;

        // Like Unity, the generator starts from a seed that differs between runs.
        static Random()
        {
            InitState((int)(System.DateTime.UtcNow.Ticks ^ System.Environment.TickCount64));
        }

        public static void InitState(int seed)
        {
            s_X = (uint)seed;
            s_Y = s_X * 1812433253u + 1u;
            s_Z = s_Y * 1812433253u + 1u;
            s_W = s_Z * 1812433253u + 1u;
        }

        public static State state
        {
            get => new State(s_X, s_Y, s_Z, s_W);
            set
            {
                value.Get(out s_X, out s_Y, out s_Z, out s_W);
                if ((s_X | s_Y | s_Z | s_W) == 0u)
                {
                    // An all-zero state would only ever produce zeros.
                    InitState(0);
                }
            }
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

        // Random float in 0..1, both ends inclusive.
        public static float value => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF;

        // Random float in min..max, both ends inclusive; the bounds may be given in either order.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            float result = minInclusive + (maxInclusive - minInclusive) * t;
            float lo = Mathf.Min(minInclusive, maxInclusive);
            float hi = Mathf.Max(minInclusive, maxInclusive);
            return Mathf.Clamp(result, lo, hi);
        }

        // Random int in min..max-1. Equal bounds return min; reversed bounds are swapped.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive > maxExclusive)
            {
                int swap = minInclusive;
                minInclusive = maxExclusive;
                maxExclusive = swap;
            }
            ulong span = (ulong)((long)maxExclusive - minInclusive);
            return (int)(minInclusive + (long)(NextUInt() % span));
        }

        // Uniformly distributed point inside the circle of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = value * 2.0 * System.Math.PI;
                double radius = System.Math.Sqrt(value);
                return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
            }
        }

        // Uniformly distributed point on the sphere of radius 1.
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = Range(-1f, 1f);
                double angle = value * 2.0 * System.Math.PI;
                double r = System.Math.Sqrt(System.Math.Max(0.0, 1.0 - z * z));
                return new Vector3((float)(r * System.Math.Cos(angle)), (float)(r * System.Math.Sin(angle)), (float)z);
            }
        }
    }
}
