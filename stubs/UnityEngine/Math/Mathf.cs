// Stand-in for UnityEngine.Mathf (Unity engine): float maths helpers.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            // Aim at the nearest equivalent of target, then damp as a Vector3 on one axis.
            float delta = (target - current) % 360f;
            if (delta > 180f) delta -= 360f;
            if (delta < -180f) delta += 360f;
            Vector3 v = new Vector3(currentVelocity, 0f, 0f);
            float r = Vector3.SmoothDamp(new Vector3(current, 0f, 0f), new Vector3(current + delta, 0f, 0f), ref v, smoothTime).x;
            currentVelocity = v.x;
            return r;
        }

        static int[] _perm;

        // Gradient noise on the integer lattice, in [0,1].
        public static float PerlinNoise(float x, float y)
        {
            if (_perm == null)
            {
                var rnd = new System.Random(1);
                _perm = new int[512];
                int[] p = new int[256];
                for (int i = 0; i < 256; i++) p[i] = i;
                for (int i = 255; i > 0; i--) { int j = rnd.Next(i + 1); int t = p[i]; p[i] = p[j]; p[j] = t; }
                for (int i = 0; i < 512; i++) _perm[i] = p[i & 255];
            }
            int xi = (int)Math.Floor(x) & 255, yi = (int)Math.Floor(y) & 255;
            float xf = x - (float)Math.Floor(x), yf = y - (float)Math.Floor(y);
            float u = Fade(xf), v = Fade(yf);
            int aa = _perm[_perm[xi] + yi], ab = _perm[_perm[xi] + yi + 1];
            int ba = _perm[_perm[xi + 1] + yi], bb = _perm[_perm[xi + 1] + yi + 1];
            float n = Lerp2(Lerp2(Grad(aa, xf, yf), Grad(ba, xf - 1f, yf), u), Lerp2(Grad(ab, xf, yf - 1f), Grad(bb, xf - 1f, yf - 1f), u), v);
            // Clamped to [0,1] here; Unity's PerlinNoise may return values slightly outside that
            // range.
            return Clamp01((n + 1f) * 0.5f);
        }

        static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }
        static float Lerp2(float a, float b, float t) { return a + (b - a) * t; }
        static float Grad(int h, float x, float y)
        {
            switch (h & 3)
            {
                case 0: return x + y;
                case 1: return -x + y;
                case 2: return x - y;
                default: return -x - y;
            }
        }
    }
}
