using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Windowing.Common;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Graphics;
using OpenTK_tutorial.Shaders;

namespace OpenTK_tutorial.Objects
{
    /// <summary>
    /// Unit triangle centred on the origin with a +Z normal, six floats per vertex.
    /// </summary>
    internal class Triangle : GameObject
    {
        public Triangle(Vector3 translation, Vector3 rotation, float scale)
        {
            vertices = new float[] // position (X,Y,Z), normal (X,Y,Z)
            {
                -0.5f, -0.5f, 0.0f,  0.0f, 0.0f, 1.0f, // bottom left 0
                0.5f, -0.5f, 0.0f,   0.0f, 0.0f, 1.0f, // bottom right 1
                0.0f,  0.5f, 0.0f,   0.0f, 0.0f, 1.0f,  // top          2
            };
            indices = new uint[]
            {
                0, 1, 2
            };
            Translation = translation;
            Rotation = rotation;
            Scale = scale;
            CreateModelMatrix();
        }
    }
}
