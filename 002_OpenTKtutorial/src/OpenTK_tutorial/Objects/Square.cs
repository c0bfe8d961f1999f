using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Windowing.Common;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Graphics;
using OpenTK_tutorial.Shaders;

namespace OpenTK_tutorial.Objects
{
    /// <summary>
    /// Unit quad centred on the origin, drawn as two triangles that share vertices 1 and 2. Each
    /// vertex is six floats, matching the stride in GameObject.Initialize.
    /// </summary>
    internal class Square : GameObject
    {
        public Square(Vector3 translation, Vector3 rotation, float scale)
        {
            vertices = new float[] // position (X,Y,Z), normal (X,Y,Z)
            {
                //Position          //Normal (just Z here)
                -0.5f, -0.5f, 0.0f,  0.0f, 0.0f, 1.0f,
                 0.5f, -0.5f, 0.0f,  0.0f, 0.0f, 1.0f,
                -0.5f,  0.5f, 0.0f,  0.0f, 0.0f, 1.0f, 
               
                 0.5f,  0.5f, 0.0f,  0.0f, 0.0f, 1.0f, 
            };
            indices = new uint[]
            {
                0, 1, 2, // (0,1,2)
                2, 1, 3 // (2,1,3)
            };
            Translation = translation;
            Rotation = rotation;
            Scale = scale;
            CreateModelMatrix();
        }
    }
}
