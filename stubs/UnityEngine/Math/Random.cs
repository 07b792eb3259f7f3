// Stand-in for UnityEngine.Random (Unity engine): random numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random _rnd = new System.Random();

        /// <summary>
        /// Never reaches 1 here, since NextDouble excludes it; Unity's Random.value can return 1.
        /// </summary>
        public static float value { get { return (float)_rnd.NextDouble(); } }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * (float)(_rnd.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }

        // max excluded.
        public static int Range(int min, int max) { return max <= min ? min : _rnd.Next(min, max); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = _rnd.NextDouble() * 2 * Math.PI, r = Math.Sqrt(_rnd.NextDouble());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (Vector3.Dot(v, v) > 1f);
                return v;
            }
        }
    }
}
