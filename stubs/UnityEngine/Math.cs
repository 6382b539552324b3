// Stands in for the Unity engine, which is not on these machines: the math types, with only the members that
// the project's scripts, the example and the tests call.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine {

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 back {
            get {
                return new Vector3(0f, 0f, -1f);
            }
        }

        public Vector3 normalized {
            get {
                float length = this.Length();
                return length > 1e-5f ? this * (1f / length) : new Vector3();
            }
        }

        public static float Distance(Vector3 a, Vector3 b) {
            return (a - b).Length();
        }

        /// <summary>
        /// The angle in degrees between two directions; 0 when either is zero.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to) {
            float lengths = from.Length() * to.Length();
            if (lengths < 1e-15f) {
                return 0f;
            }
            float cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return MathF.Acos(Math.Clamp(cos, -1f, 1f)) * 180f / MathF.PI;
        }

        private float Length() {
            return MathF.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
        }
    }

    /// <summary>
    /// A rotation, kept here as its Euler angles in degrees, each from 0 to 360.
    /// </summary>
    public struct Quaternion {
        private Vector3 angles;

        public static Quaternion Euler(Vector3 euler) {
            Quaternion rotation = new Quaternion();
            rotation.angles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
            return rotation;
        }

        public Vector3 eulerAngles {
            get {
                return this.angles;
            }
        }

        private static float Wrap(float degrees) {
            float wrapped = degrees % 360f;
            return wrapped < 0f ? wrapped + 360f : wrapped;
        }
    }

    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", this.x, this.y, this.width, this.height);
        }
    }

    public static class Mathf {
        public static int Min(params int[] values) {
            return values.Min();
        }

        public static bool Approximately(float a, float b) {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        }
    }

    public static class Random {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// A number from min to max, both ends in.
        /// </summary>
        public static float Range(float min, float max) {
            float t = (float)(generator.Next(int.MaxValue) / (double)(int.MaxValue - 1));
            return min + t * (max - min);
        }

        /// <summary>
        /// A whole number from min up to max, max left out; min when max is not above it.
        /// </summary>
        public static int Range(int min, int max) {
            return max > min ? generator.Next(min, max) : min;
        }
    }
}
