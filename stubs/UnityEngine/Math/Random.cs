// Stand-in for UnityEngine (Unity engine): Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // 0 to 1, both ends included.
        public static float value
        {
            get { return s_Random.Next(0, 16777217) / 16777216f; }
        }

        // max is excluded; min is returned when the range is empty.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return s_Random.Next(min, max);
            }
            return min > max ? s_Random.Next(max + 1, min + 1) : min;
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // A uniform point in the disc of radius 1.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Random.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}
