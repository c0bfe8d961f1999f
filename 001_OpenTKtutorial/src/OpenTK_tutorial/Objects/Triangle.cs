/*
 * A triangle centred on the origin, spanning -0.5 to 0.5 on both axes, in the base class's
 * six-float layout with (0, 0, 1) after each position. At Scale 15 it is 15 units wide and tall.
 */
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;

namespace OpenTK_tutorial.Objects
{
    internal class Triangle : GameObject
    {
        public Triangle(Vector3 translation, Vector3 rotation, float scale) : base() {
            vertices = new float[3*6] {
                        // normalizalt koordinatak  
                        -0.5f, -0.5f, 0.0f, 0, 0, 1, // bal
                         0.5f, -0.5f, 0.0f, 0, 0, 1, // jobb
                         0.0f,  0.5f, 0.0f, 0, 0, 1 // felso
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
