// Stand-in for the Unity engine's math types: Vector2, Vector3, Quaternion (through System.Numerics),
// Color, Rect, Mathf and Random.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
    /// <summary>A 2D vector.</summary>
    [Serializable]
    public struct Vector2
    {
        /// <summary>Components.</summary>
        public float x, y;

        /// <summary>Makes (x, y).</summary>
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        /// <summary>Component-wise sum.</summary>
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    }

    /// <summary>A 3D vector.</summary>
    [Serializable]
    public struct Vector3
    {
        /// <summary>Components.</summary>
        public float x, y, z;

        /// <summary>Makes (x, y, 0).</summary>
        public Vector3(float x, float y) : this(x, y, 0f)
        {
        }

        /// <summary>Makes (x, y, z).</summary>
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        /// <summary>(0, 1, 0).</summary>
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        /// <summary>(0, 0, 1).</summary>
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        /// <summary>(0, -1, 0).</summary>
        public static Vector3 down => new Vector3(0f, -1f, 0f);

        /// <summary>Length.</summary>
        public float magnitude => (float)Math.Sqrt(Dot(this, this));

        /// <summary>This vector with length 1, or zero when too short.</summary>
        public Vector3 normalized => magnitude > 1e-5f ? new Vector3(x / magnitude, y / magnitude, z / magnitude) : new Vector3();

        /// <summary>Makes this vector length 1 (or zero).</summary>
        public void Normalize() => this = normalized;

        /// <summary>Sum.</summary>
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        /// <summary>Difference.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        /// <summary>Scaled by d.</summary>
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>Scaled by d.</summary>
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        /// <summary>Distance between two points.</summary>
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        /// <summary>Moves current toward target by at most maxDistanceDelta.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            bool arrives = distance == 0f || (maxDistanceDelta >= 0f && distance <= maxDistanceDelta);
            return arrives ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        /// <summary>Degrees from one vector to another, positive when clockwise seen along the axis.</summary>
        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
        {
            float denominator = (float)Math.Sqrt(Dot(from, from) * Dot(to, to));
            float angle = denominator < 1e-15f ? 0f
                : (float)(Math.Acos(Math.Clamp(Dot(from, to) / denominator, -1f, 1f)) * 180.0 / Math.PI);
            return Dot(axis, Cross(from, to)) < 0f ? -angle : angle;
        }

        /// <summary>Component-wise product.</summary>
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        /// <summary>The vector without its part along the plane normal.</summary>
        public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal)
        {
            float squared = Dot(planeNormal, planeNormal);
            return squared < 1e-12f ? vector : vector - planeNormal * (Dot(vector, planeNormal) / squared);
        }

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        internal static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    /// <summary>A rotation.</summary>
    [Serializable]
    public struct Quaternion
    {
        [SerializeField] internal float x, y, z, w;

        private Quaternion(Num.Quaternion q) => (x, y, z, w) = (q.X, q.Y, q.Z, q.W);

        /// <summary>No rotation.</summary>
        public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);

        /// <summary>The vector rotated.</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Num.Vector3 result = Num.Vector3.Transform(new Num.Vector3(point.x, point.y, point.z), rotation.ToNumerics());
            return new Vector3(result.X, result.Y, result.Z);
        }

        internal Num.Quaternion ToNumerics() => new Num.Quaternion(x, y, z, w);

        internal static Quaternion Multiply(Quaternion a, Quaternion b) => new Quaternion(a.ToNumerics() * b.ToNumerics());

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(Num.Quaternion.Inverse(q.ToNumerics()));

        /// <summary>Rotation by z, then x, then y degrees, as the engine does.</summary>
        internal static Quaternion Euler(Vector3 e)
        {
            const float radians = (float)(Math.PI / 180.0);
            Num.Quaternion qx = Num.Quaternion.CreateFromAxisAngle(Num.Vector3.UnitX, e.x * radians);
            Num.Quaternion qy = Num.Quaternion.CreateFromAxisAngle(Num.Vector3.UnitY, e.y * radians);
            Num.Quaternion qz = Num.Quaternion.CreateFromAxisAngle(Num.Vector3.UnitZ, e.z * radians);
            return new Quaternion(qy * qx * qz);
        }

        /// <summary>Rotation whose forward is the direction and whose up is as near world up as it can be.</summary>
        internal static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(Vector3.up, f);
            r = r.magnitude < 1e-6f ? new Vector3(1f, 0f, 0f) : r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            var matrix = new Num.Matrix4x4(r.x, r.y, r.z, 0f, u.x, u.y, u.z, 0f, f.x, f.y, f.z, 0f, 0f, 0f, 0f, 1f);
            return new Quaternion(Num.Quaternion.Normalize(Num.Quaternion.CreateFromRotationMatrix(matrix)));
        }
    }

    /// <summary>An RGBA colour.</summary>
    [Serializable]
    public struct Color
    {
        /// <summary>Red, green, blue and alpha.</summary>
        public float r, g, b, a;

        /// <summary>Makes (r, g, b, a).</summary>
        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

        /// <summary>(1, 0, 0, 1).</summary>
        public static Color red => new Color(1f, 0f, 0f, 1f);

        /// <summary>(0, 1, 0, 1).</summary>
        public static Color green => new Color(0f, 1f, 0f, 1f);

        /// <summary>(1, 0.92, 0.016, 1).</summary>
        public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);

        /// <summary>(1, 1, 1, 1).</summary>
        public static Color white => new Color(1f, 1f, 1f, 1f);

        /// <summary>All four components scaled.</summary>
        public static Color operator *(Color c, float d) => new Color(c.r * d, c.g * d, c.b * d, c.a * d);
    }

    /// <summary>A 2D rectangle.</summary>
    [Serializable]
    public struct Rect
    {
        [SerializeField] private float m_x, m_y, m_width, m_height;

        /// <summary>Makes a rectangle from its corner and size.</summary>
        public Rect(float x, float y, float width, float height) => (m_x, m_y, m_width, m_height) = (x, y, width, height);

        /// <summary>The lower-left corner.</summary>
        public Vector2 position
        {
            get => new Vector2(m_x, m_y);
            set => (m_x, m_y) = (value.x, value.y);
        }

        /// <summary>Width and height.</summary>
        public Vector2 size => new Vector2(m_width, m_height);

        /// <summary>Left edge; setting it keeps the right edge.</summary>
        public float xMin
        {
            get => m_x;
            set => (m_x, m_width) = (value, xMax - value);
        }

        /// <summary>Right edge; setting it keeps the left edge.</summary>
        public float xMax
        {
            get => m_x + m_width;
            set => m_width = value - m_x;
        }

        /// <summary>Same corner and size.</summary>
        public static bool operator ==(Rect a, Rect b) =>
            a.m_x == b.m_x && a.m_y == b.m_y && a.m_width == b.m_width && a.m_height == b.m_height;

        /// <summary>Different corner or size.</summary>
        public static bool operator !=(Rect a, Rect b) => !(a == b);

        /// <summary>Same corner and size.</summary>
        public override bool Equals(object other) => other is Rect rect && rect == this;

        /// <summary>Hash of corner and size.</summary>
        public override int GetHashCode() => HashCode.Combine(m_x, m_y, m_width, m_height);
    }

    /// <summary>Float helpers.</summary>
    public static class Mathf
    {
        /// <summary>Absolute value.</summary>
        public static float Abs(float f) => Math.Abs(f);

        /// <summary>Angle in radians of (x, y).</summary>
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        /// <summary>Clamps to 0..1.</summary>
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        /// <summary>Clamps to min..max.</summary>
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        /// <summary>Largest whole number not above f.</summary>
        public static float Floor(float f) => (float)Math.Floor(f);

        /// <summary>a to b by t, t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>A linear colour value in gamma (sRGB) space.</summary>
        public static float LinearToGammaSpace(float value) =>
            value <= 0f ? 0f
            : value <= 0.0031308f ? 12.92f * value
            : value < 1f ? 1.055f * (float)Math.Pow(value, 1.0 / 2.4) - 0.055f
            : (float)Math.Pow(value, 1.0 / 2.2);

        /// <summary>Smallest whole number not below f.</summary>
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    /// <summary>Random numbers from one seeded generator (reseeded by Engine.Reset).</summary>
    public static class Random
    {
        /// <summary>A number in 0..1, both ends included.</summary>
        public static float value => (float)(Engine.m_random.Next() / (double)(int.MaxValue - 1));

        /// <summary>A number in min..max, both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>A whole number in min..max-1 (min when max is not above min).</summary>
        public static int Range(int min, int max) => max <= min ? min : min + Engine.m_random.Next(max - min);
    }
}
