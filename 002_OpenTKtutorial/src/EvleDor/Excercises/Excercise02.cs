using EvleDor.Excercises;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;
using System;
using System.Linq;

namespace EvleDor.Excercises
{
    internal class Excercise02 : BasicExcercise
    {
        
        private MazeObject mo;
        Random random = new Random();
      
        public Excercise02(int width, int height) : base(width, height)
        {
           
            // Side of the square drawing area. For 800x600 this is min(801, 601) = 601 pixels.
            float size = Math.Min(width + 1, height + 1);
            mo = new MazeObject(new Vector3(-size / 2, -size / 2, 0), Vector3.Zero, size);
            mo.Initialize();
            mo.Center();
            shader = new FlatShader("Shaders/flat_shader.vert", "Shaders/flat_shader.frag");
        }
        internal void DrawingSandbox(Matrix4 view, Matrix4 projection)
        {
            ClearImage();

            GL.ActiveTexture(TextureUnit.Texture0);
            
            ((FlatShader)shader).Use();
            ((FlatShader)shader).SetUniforms(view, projection);

            
            mo.Draw(shader);

        }

        public void ResetMaze()
        {
            // Rows range 10..19 and columns 10..14.
            int m = random.Next(10) + 10;
            int n = random.Next(5) + 10;
            mo.UpdateMaze(m, n);
            

           
            // Scale is reapplied and recentred so the maze fills the current window size.
            float size = Math.Min(width + 1, height + 1);
            mo.Scale = size;
            mo.Center();
        }
    }
}
