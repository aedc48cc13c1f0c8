// Stand-in for DOTween (DG.Tweening): the value blending its tweens use.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenMath
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        public static Vector3 Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x;
            float y = b.y - a.y;
            float z = b.z - a.z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }
    }
}
