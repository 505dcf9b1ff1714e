// Stand-in for Unity's UnityEngine.Random: seeded pseudo-random numbers (reseeded by Engine.Reset so
// runs repeat).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random(0);

        // Integer range: min inclusive, max exclusive (returns min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return rng.Next(min, max);
        }

        // Float range: both ends inclusive.
        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }

        public static float value
        {
            get { return (float)rng.NextDouble(); }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        internal static void Reseed()
        {
            rng = new System.Random(0);
        }
    }
}
