using System;
using System.Diagnostics;
using OpenTK.Mathematics;
using System.IO;
using OpenTK.Graphics.OpenGL4;

namespace OpenTK_tutorial.Shaders
{
    internal class ShaderProgram : IDisposable
    {
        internal int Handle;
        private int VertexShader;
        private int FragmentShader;
        private bool disposedValue = false;

        internal Stopwatch t;
        private Matrix4 rotate;
        private Matrix4 translate;

        public ShaderProgram(string vertexPath, string fragmentPath)
        {
            t = new Stopwatch();
            t.Start();
            rotate = Matrix4.CreateRotationX(0);
            translate = Matrix4.CreateTranslation(0, 0, 0);

            string VertexShaderSource = File.ReadAllText(vertexPath);
            string FragmentShaderSource = File.ReadAllText(fragmentPath);

            // Source files are read synchronously, so a missing path throws here.
            CreateShaders(VertexShaderSource, FragmentShaderSource); // creates a context for the Shaders to actually exist
            CompileShaders();

            LinkShaders();
            // Once linked, the program keeps its own binary, so the shader objects can be detached
            // and deleted right away.
            GL.DetachShader(Handle, VertexShader);
            GL.DetachShader(Handle, FragmentShader);
            GL.DeleteShader(FragmentShader);
            GL.DeleteShader(VertexShader);
        }

        private void CreateShaders(string VertexShaderSource, string FragmentShaderSource) // creates a shader program (that contains vertex shader and fragment shader)
        {
            VertexShader = GL.CreateShader(ShaderType.VertexShader);
            GL.ShaderSource(VertexShader, VertexShaderSource);

            FragmentShader = GL.CreateShader(ShaderType.FragmentShader);
            GL.ShaderSource(FragmentShader, FragmentShaderSource);
        }

        /// <summary>
        /// Compile errors are only written to the console and construction carries on.
        /// </summary>
        private void CompileShaders()
        {
            GL.CompileShader(VertexShader);
            GL.GetShader(VertexShader, ShaderParameter.CompileStatus, out int success); // checks if the shader has been compiled
            if (success == 0)
            {
                string infoLog = GL.GetShaderInfoLog(VertexShader);
                Console.WriteLine(infoLog);
            }
            GL.CompileShader(FragmentShader);
            GL.GetShader(FragmentShader, ShaderParameter.CompileStatus, out success);
            if (success == 0)
            {
                string infoLog = GL.GetShaderInfoLog(FragmentShader);
                Console.WriteLine(infoLog);
            }
        }

        private void LinkShaders()
        {
            Handle = GL.CreateProgram(); // creates context for shared items (like vertex shader)

            GL.AttachShader(Handle, VertexShader);
            GL.AttachShader(Handle, FragmentShader);

            GL.LinkProgram(Handle);
            GL.GetProgram(Handle, GetProgramParameterName.LinkStatus, out int success); // checks if the program has been linked
            if (success == 0)
            {
                string infoLog = GL.GetProgramInfoLog(Handle);
                Console.WriteLine(infoLog);
            }
        }

        
        public void Use()
        {
            GL.UseProgram(Handle); // calls program on the GPU
        }

        /// <summary>
        /// The flag makes repeated Dispose calls delete the program only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                GL.DeleteProgram(Handle);
                disposedValue = true;
            }
        }

        /// <summary>
        /// Only logs. GL calls need the thread that owns the context, so the program cannot be
        /// deleted from the finalizer.
        /// </summary>
        ~ShaderProgram()
        {
            if (!disposedValue)
            {
                Console.WriteLine("GPU Resource leak! Did you forget to call Dispose()?");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            t.Stop();
        }

        // methods for setting uniform variable
        internal virtual void SetUniforms(Matrix4 view, Matrix4 projection)
        {
            int uniformLocation = GL.GetUniformLocation(Handle, "view");
            GL.UniformMatrix4(uniformLocation, true, ref view);

            uniformLocation = GL.GetUniformLocation(Handle, "projection");
            GL.UniformMatrix4(uniformLocation, true, ref projection);
        }
        internal virtual void SetModel(Matrix4 model)
        {
            int uniformLocation = GL.GetUniformLocation(Handle, "model");
            GL.UniformMatrix4(uniformLocation, true, ref model);
        }
    }
}
