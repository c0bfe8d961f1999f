/*
 * A unit square with its lower-left corner at the origin, built from two triangles that share
 * vertices 1 and 2. Each vertex is a position followed by (0, 0, 1), in the base class's six-float
 * layout.
 */
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Shaders;

namespace OpenTK_tutorial.Objects
{
    internal class Square : GameObject
    {
        public Square(Vector3 translation, Vector3 rotation, float scale) : base()
        {
            vertices =new float[6*4] {
                0, 0, 0, 0, 0, 1,
                1, 0, 0, 0, 0, 1,
                0, 1, 0, 0, 0, 1,
                1, 1, 0, 0, 0, 1
            };

            indices = new uint[] {
            0, 1, 2, // first triangle
            2, 1, 3}; // second triangle

            Translation = translation;
            Rotation = rotation;
            Scale = scale;

            CreateModelMatrix();
        }


    }
}
