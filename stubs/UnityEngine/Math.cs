// A plain stand-in for the Unity engine: vectors, turns, colours and random numbers, in 2D.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    /// <summary>Only turns about z matter in 2D: the angle is kept in degrees.</summary>
    public struct Quaternion
    {
        float _z;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { _z = z };
        public static Quaternion EulerRotation(float x, float y, float z) => Euler(0, 0, z * Mathf.Rad2Deg);
        public Vector3 eulerAngles => new Vector3(0, 0, ((_z % 360) + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
        public static float Abs(float f) => System.Math.Abs(f);
        public static int RoundToInt(float f) => (int)System.Math.Round(f);
        internal static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
    }

    public static class Random
    {
        static System.Random _random = new System.Random(1);
        /// <summary>
        /// Seeds System.Random, so a seed gives numbers other than those Unity's Random would give.
        /// </summary>
        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int min, int max) => min < max ? _random.Next(min, max) : min;
        /// <summary>
        /// max is never returned here, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }
}
