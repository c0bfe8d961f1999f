// Stand-in for OpenTK 4's OpenTK.Mathematics: only the types and members the program calls.
// The matrix math is handed on to System.Numerics.Matrix4x4, which has OpenTK's row-vector
// convention and row-major memory layout.
using System.Numerics;

namespace OpenTK.Mathematics
{
    public record struct Vector2(float X, float Y);

    public record struct Vector2i(int X, int Y)
    {
        public static implicit operator Vector2i((int X, int Y) v) => new(v.X, v.Y);
    }

    public record struct Vector3(float X, float Y, float Z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    }

    public struct Matrix4
    {
        private Matrix4x4 Value;

        private Matrix4(Matrix4x4 value) { Value = value; }

        public static readonly Matrix4 Identity = new(Matrix4x4.Identity);

        public static Matrix4 CreateScale(float scale) => new(Matrix4x4.CreateScale(scale));
        public static Matrix4 CreateScale(Vector3 scale) => new(Matrix4x4.CreateScale(scale.X, scale.Y, scale.Z));
        public static Matrix4 CreateRotationX(float angle) => new(Matrix4x4.CreateRotationX(angle));
        public static Matrix4 CreateRotationY(float angle) => new(Matrix4x4.CreateRotationY(angle));
        public static Matrix4 CreateRotationZ(float angle) => new(Matrix4x4.CreateRotationZ(angle));
        public static Matrix4 CreateTranslation(Vector3 v) => CreateTranslation(v.X, v.Y, v.Z);
        public static Matrix4 CreateTranslation(float x, float y, float z) => new(Matrix4x4.CreateTranslation(x, y, z));

        /// <summary>Centred on the origin, width by height units; depth from near to far.</summary>
        public static Matrix4 CreateOrthographic(float width, float height, float near, float far) =>
            new(Matrix4x4.CreateOrthographic(width, height, near, far));

        public static Matrix4 operator *(Matrix4 left, Matrix4 right) => new(left.Value * right.Value);
    }
}
