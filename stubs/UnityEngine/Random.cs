// Stand-in for Unity's Random: a seeded generator (fixed seed, so runs repeat) with Unity's Range rules.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random(12345);
        static int s_Seed = 12345;

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        public static void InitState(int newSeed) { seed = newSeed; }

        /// <summary>Integer in [min, max) (max exclusive; returns min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_Rng.Next(min, max);
        }

        /// <summary>Float in [min, max] (both inclusive).</summary>
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so this stub never returns max itself, while Unity's float
            // Range includes max.
            return min + (float)s_Rng.NextDouble() * (max - min);
        }

        /// <summary>
        /// This stub never returns exactly 1, while Unity's Random.value can return 1.
        /// </summary>
        public static float value { get { return (float)s_Rng.NextDouble(); } }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = insideUnitSphere;
                    if (v.sqrMagnitude > 1e-6f) return v.normalized;
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
