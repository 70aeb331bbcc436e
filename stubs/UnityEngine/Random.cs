// Stands in for UnityEngine.Random: a seeded generator, so runs repeat exactly (Engine.Reset sets the seed back).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        [System.Obsolete] public static int seed { set { InitState(value); } }

        public static float value { get { return (float)rng.NextDouble(); } }

        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        // min inclusive, max exclusive; max itself when max <= min.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = rng.NextDouble() * 2 * System.Math.PI, r = System.Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(r * System.Math.Cos(a)), (float)(r * System.Math.Sin(a)));
            }
        }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }

        public static Color ColorHSV() { return Color.HSVToRGB(value, value, value); }
    }
}
