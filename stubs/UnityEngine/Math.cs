// Stand-in for Unity's math types, with only the members and conversions the game calls.
using System;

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

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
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

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 right
        {
            get { return new Vector3(1f, 0f, 0f); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0f, 0f, 1f); }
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

        public static implicit operator Vector4(Vector3 v)
        {
            return new Vector4(v.x, v.y, v.z, 0f);
        }

        public override string ToString()
        {
            return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static implicit operator Vector3(Vector4 v)
        {
            return new Vector3(v.x, v.y, v.z);
        }
    }

    public struct Quaternion
    {
        private readonly Vector3 axis;
        private readonly float w;

        private Quaternion(Vector3 axis, float w)
        {
            this.axis = axis;
            this.w = w;
        }

        /// <summary>
        /// Rotation by angle degrees around the (unit) axis.
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double half = angle * Math.PI / 360.0;
            // The axis is used as given; Unity's AngleAxis normalizes it first.
            return new Quaternion(axis * (float)Math.Sin(half), (float)Math.Cos(half));
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v + 2w(u x v) + 2 u x (u x v)
            Vector3 uv = Cross(q.axis, v);
            return v + uv * (2f * q.w) + Cross(q.axis, uv) * 2f;
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public struct Matrix4x4
    {
        /// <summary>
        /// Null in a default Matrix4x4, so multiplying one throws here; a default Unity matrix is
        /// all zeros.
        /// </summary>
        private float[] m;

        public static Matrix4x4 Scale(Vector3 v)
        {
            var matrix = new Matrix4x4 { m = new float[16] };
            matrix.m[0] = v.x;
            matrix.m[5] = v.y;
            matrix.m[10] = v.z;
            matrix.m[15] = 1f;
            return matrix;
        }

        public static Vector4 operator *(Matrix4x4 a, Vector4 v)
        {
            float[] r = new float[4];
            for (int row = 0; row < 4; row++)
            {
                r[row] = a.m[row * 4] * v.x + a.m[row * 4 + 1] * v.y + a.m[row * 4 + 2] * v.z + a.m[row * 4 + 3] * v.w;
            }
            return new Vector4(r[0], r[1], r[2], r[3]);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f); }
        }

        public static implicit operator Color(Vector4 v)
        {
            return new Color(v.x, v.y, v.z, v.w);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }
    }
}
