using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using OpenTK_tutorial.Shaders;

namespace EvleDor.Excercises
{
    /// <summary>
    /// Holds the shader and the current client size. Escape requires shader to have been assigned.
    /// </summary>
    internal class BasicExcercise
    {
        internal ShaderProgram shader;
        internal int width;
        internal int height;

        public BasicExcercise(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal void ClearImage()
        {
            GL.ClearColor(0.22f, 0.22f, 0.22f, 1.0f);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
        }

        internal void Escape()
        {
            shader.Dispose();
        }

        internal void ChangeSize(int x, int y)
        {
            width = x;
            height = y;
        }
        
    }
}
