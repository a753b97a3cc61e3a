// Stand-in for UnityEngine.Random: a seedable generator.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_random = new System.Random(0);

        public static int seed
        {
            set { s_random = new System.Random(value); }
        }

        /// <summary>Between min and max, both included.</summary>
        public static float Range(float p_min, float p_max)
        {
            return p_min + (float)s_random.NextDouble() * (p_max - p_min);
        }

        /// <summary>From min included to max excluded.</summary>
        public static int Range(int p_min, int p_max)
        {
            return p_max <= p_min ? p_min : s_random.Next(p_min, p_max);
        }

        public static float value
        {
            get { return (float)s_random.NextDouble(); }
        }
    }
}
