// Stand-in for the game and its script host: the vector type that scripts compute with.
using System;
using System.Globalization;

namespace GTA.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero => new Vector3();
        public static Vector3 WorldUp => new Vector3(0, 0, 1);
        public static Vector3 WorldDown => new Vector3(0, 0, -1);
        public static Vector3 WorldNorth => new Vector3(0, 1, 0);
        public static Vector3 WorldSouth => new Vector3(0, -1, 0);

        public float Length() => (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);

        public Vector3 Normalized => Normalize(this);

        // A zero vector has no direction and stays zero.
        public static Vector3 Normalize(Vector3 vector)
        {
            float length = vector.Length();
            return length == 0 ? vector : vector * (1 / length);
        }

        public static Vector3 Lerp(Vector3 start, Vector3 end, float amount) => start + (end - start) * amount;

        public static Vector3 operator +(Vector3 left, Vector3 right) => new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);

        public static Vector3 operator -(Vector3 left, Vector3 right) => new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);

        public static Vector3 operator *(Vector3 vector, float scale) => new Vector3(vector.X * scale, vector.Y * scale, vector.Z * scale);

        /// <summary>
        /// Prints "(x, y, z)" with at most two decimals, unlike the library's Vector3, which prints
        /// labelled X:, Y:, Z: values.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", X, Y, Z);
    }
}
