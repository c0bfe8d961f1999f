/*
 * Base for the exercise scenes: it keeps the window size and a shader that each subclass must
 * assign in its constructor, since Draw and Escape call it without a null check. ClearImage starts
 * each frame. Escape releases the shader's GL program, so it belongs last, after the final Draw.
 */
using OpenTK.Windowing.Common;
using OpenTK_tutorial.Shaders;

using OpenTK.Graphics.OpenGL;  

namespace EvleDor.Excercises
{
    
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

        public virtual void ChangeSize(int x, int y)
        {
            width = x;
            height = y;
        }

        public virtual void Draw(OpenTK.Mathematics.Matrix4 view, OpenTK.Mathematics.Matrix4 projection)
        {
            shader.Use();
            shader.SetUniforms(view, projection);
            Console.WriteLine("Basic draw function, no objects to draw");
        }
    }
}
