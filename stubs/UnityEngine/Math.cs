// Stand-in for the Unity engine: vectors, rotations, colours and random numbers. Y is up and forward
// is +Z; Euler angles turn about z, then x, then y, in degrees.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward
        {
            get { return new Vector3(0, 0, 1); }
        }

        public static Vector3 right
        {
            get { return new Vector3(1, 0, 0); }
        }

        internal static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        internal float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public Vector3 eulerAngles
        {
            get
            {
                double sinX = Math.Clamp(-2 * (y * z - x * w), -1, 1);
                double ex = Math.Asin(sinX), ey, ez = 0;
                if (Math.Abs(sinX) < 0.99999)
                {
                    ey = Math.Atan2(2 * (x * z + y * w), 1 - 2 * (x * x + y * y));
                    ez = Math.Atan2(2 * (x * y + z * w), 1 - 2 * (x * x + z * z));
                }
                else
                {
                    ey = Math.Atan2(2 * (y * w - x * z), 1 - 2 * (y * y + z * z));
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
            set { this = Euler(value.x, value.y, value.z); }
        }

        static float Degrees(double radians)
        {
            float d = Mathf.Repeat((float)(radians * 180 / Math.PI), 360);
            return d >= 360 ? 0 : d;
        }

        internal static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            double half = degrees * Math.PI / 360;
            Vector3 v = axis * ((float)Math.Sin(half) / axis.magnitude);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        Quaternion Normalized()
        {
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion(x / m, y / m, z / m, w / m);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            double wa = 1 - t, wb = t;
            if (dot < 0.9995)
            {
                double angle = Math.Acos(dot), sin = Math.Sin(angle);
                wa = Math.Sin((1 - t) * angle) / sin;
                wb = Math.Sin(t * angle) / sin;
            }
            return new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y),
                (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w)).Normalized();
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-6f)
            {
                return identity;
            }
            Vector3 f = forward * (1 / forward.magnitude);
            Vector3 r = Vector3.Cross(Vector3.up, f);
            // Looking straight up or down: any right axis will do.
            r = r.magnitude < 1e-6f ? Vector3.right : r * (1 / r.magnitude);
            Vector3 u = Vector3.Cross(f, r);
            // The rotation matrix has the columns r, u and f.
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float s2 = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, s2 / 4, (r.y - u.x) / s2);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz,
                v.z + q.w * tz + q.x * ty - q.y * tx);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    /// <summary>
    /// This stub has no == operator and only white and grey as preset colours, unlike Unity's
    /// Color; Assert.Equal still works through the struct's field-by-field Equals.
    /// </summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }

        public static Color grey
        {
            get { return new Color(0.5f, 0.5f, 0.5f); }
        }
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length)
        {
            // Unity's Repeat also clamps this result to between 0 and length, but this stub does
            // not, so rounding can return length itself; Degrees maps such a 360 to 0.
            return t - (float)Math.Floor(t / length) * length;
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 from the start, so runs repeat even without InitState, unlike Unity, whose
        /// generator starts from a seed that differs per run.
        /// </summary>
        static System.Random random = new System.Random(0);

        // Host part: seeds the generator, so that a run repeats.
        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        // Both ends included.
        public static float value
        {
            get { return (float)(random.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // The top is excluded.
        public static int Range(int min, int max)
        {
            return max > min ? random.Next(min, max) : min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.magnitude > 1);
                return v;
            }
        }
    }
}
