// A stand-in for the Unity engine: vectors, rotations, bounds, rectangles and colours.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal float this[int axis]
        {
            get { return axis == 0 ? x : axis == 1 ? y : z; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        /// <summary>
        /// Unlike Unity, which clamps t to the range 0 to 1, this stub does not clamp t, so values
        /// outside that range extrapolate past a or b.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x)*t, a.y + (b.y - a.y)*t, a.z + (b.z - a.z)*t);
        }
    }

    public struct Quaternion
    {
        private System.Numerics.Quaternion value;

        public static Quaternion identity
        {
            get { return new Quaternion { value = System.Numerics.Quaternion.Identity }; }
        }

        /// <summary>
        /// Degrees; turns about z, then x, then y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float radians = MathF.PI/180;
            return new Quaternion { value = System.Numerics.Quaternion.CreateFromYawPitchRoll(y*radians, x*radians, z*radians) };
        }

        /// <summary>
        /// Unity clamps t to the range 0 to 1 here; this stub passes t straight to System.Numerics,
        /// which does not clamp it.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion { value = System.Numerics.Quaternion.Lerp(a.value, b.value, t) };
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 min
        {
            get { return new Vector3(center.x - size.x/2, center.y - size.y/2, center.z - size.z/2); }
        }

        public Vector3 max
        {
            get { return new Vector3(center.x + size.x/2, center.y + size.y/2, center.z + size.z/2); }
        }

        /// <summary>
        /// How far along the ray it enters the box, or null when it misses.
        /// </summary>
        internal float? Entry(Ray ray)
        {
            float near = 0;
            float far = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis];
                float direction = ray.direction[axis];
                if (direction == 0)
                {
                    if (origin < min[axis] || origin > max[axis]) return null;
                    continue;
                }
                float t1 = (min[axis] - origin)/direction;
                float t2 = (max[axis] - origin)/direction;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    /// <summary>
    /// A GUI rectangle; y counts from the top of the screen.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Unity prints labelled fields with two decimals, as in "(x:10.00, y:10.00, …)"; this stub
        /// prints bare invariant numbers such as "(10, 10, 400, 50)", which the tests match.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", x, y, width, height);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green
        {
            get { return new Color(0, 1, 0, 1); }
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        /// <summary>
        /// Unity formats each channel with three decimals, as in "RGBA(1.000, 1.000, 1.000,
        /// 1.000)"; this stub prints "RGBA(1, 1, 1, 1)".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }
}
