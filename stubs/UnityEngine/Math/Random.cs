// Stand-in for UnityEngine.Random (engine): the engine's shared random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        // A float in [0, 1].
        public static float value => (float)rng.NextDouble();

        // An int in [min, max): max is excluded; min when max <= min.
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        // A float in [min, max].
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
