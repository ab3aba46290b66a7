// Stand-in for UnityEngine (Unity engine): Random. Not Unity: the least that lets the scripts run.
namespace UnityEngine {
    /// <summary>Engine-wide random numbers.</summary>
    public static class Random {
        static System.Random rng = new System.Random();

        /// <summary>0..1, both ends included.</summary>
        public static float value => (float)(rng.Next(int.MaxValue) / (double)(int.MaxValue - 1));

        /// <summary>min..max, both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>min up to but not including max (min when they are equal).</summary>
        public static int Range(int min, int max) {
            if (min < max) return min + rng.Next(max - min);
            if (min > max) return min - rng.Next(min - max);
            return min;
        }
    }
}
