/*
 * Wraps one GL program built from a vertex shader file and a fragment shader file, and carries a
 * stopwatch, started on construction, that callers read as a clock. The constructor reads,
 * compiles and links in that order, printing any compile or link log instead of throwing, then
 * frees the shader objects. Callers must Use the program before any Set method, because GL uniform
 * calls write to the program in use. They must also Dispose it while the GL context is current.
 */
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL4;

namespace OpenTK_tutorial.Shaders
{
    internal class ShaderProgram : IDisposable
    {
        internal int Handle;
        private int VertexShader;
        private int FragmentShader;

        /// <summary>
        /// Dispose stops this stopwatch, and Excercise01 reads ElapsedMilliseconds from it to time
        /// its animation.
        /// </summary>
        internal System.Diagnostics.Stopwatch t;

        private Matrix4 rotate;
        private Matrix4 translate;

        private bool disposedValue = false;

        public ShaderProgram(string vertexPath, string fragmentPath)
        {
            t = new System.Diagnostics.Stopwatch();
            t.Start();
            rotate = Matrix4.CreateRotationX(0);
            translate = Matrix4.CreateTranslation(0, 0, 0);
            // 1. load the shader source code
            // File.ReadAllText throws if either path is missing, before any GL object is created.
            var VertexShaderSource = File.ReadAllText(vertexPath);
            var FragmentShaderSource = File.ReadAllText(fragmentPath);

            // 2. create the shaders
            CreateShaders(VertexShaderSource, FragmentShaderSource);

            // 3. compile the shaders
            CompileShaders();

            // 4. link shaders together into shader program
            LinkShaders();

            // After linking, the program keeps what it needs, so the shader objects can be
            // detached and deleted.
            GL.DetachShader(Handle, VertexShader);
            GL.DetachShader(Handle, FragmentShader);
            GL.DeleteShader(FragmentShader);
            GL.DeleteShader(VertexShader);
        }

        private void CreateShaders(string VertexShaderSource, string FragmentShaderSource)
        {
            VertexShader = GL.CreateShader(ShaderType.VertexShader);
            GL.ShaderSource(VertexShader, VertexShaderSource);
            FragmentShader = GL.CreateShader(ShaderType.FragmentShader);
            GL.ShaderSource(FragmentShader, FragmentShaderSource);
        }

        private void CompileShaders()
        {
            // 3.a Vertex shader
            GL.CompileShader(VertexShader);
            
            // A failed compile is only printed. Construction goes on, and linking a shader that
            // did not compile fails as well.
            GL.GetShader(VertexShader, ShaderParameter.CompileStatus, out int success);
    
            if (success == 0)
            {
                string infoLog = GL.GetShaderInfoLog(VertexShader);
                Console.WriteLine(infoLog);
            }
            
            GL.CompileShader(FragmentShader);
    
            GL.GetShader(FragmentShader, ShaderParameter.CompileStatus, out int success_f);
    
            if (success_f == 0)
            {
                string infoLog = GL.GetShaderInfoLog(FragmentShader);
                Console.WriteLine(infoLog);
            }
        }

        private void LinkShaders()
        {
            Handle = GL.CreateProgram();
            GL.AttachShader(Handle, VertexShader);
            GL.AttachShader(Handle, FragmentShader);
                        
            GL.LinkProgram(Handle);
            
            GL.GetProgram(Handle, GetProgramParameterName.LinkStatus, out int success);
    
            if (success == 0)
            {
                string infoLog = GL.GetProgramInfoLog(Handle);
                Console.WriteLine(infoLog);
            }
        }

        public void Use() { GL.UseProgram(Handle); }

        /// <summary>
        /// disposedValue lets only the first call delete the program; later calls do nothing.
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
        /// Releases nothing, because GL calls need the thread that owns the context. It only warns
        /// when Dispose was never called.
        /// </summary>
        ~ShaderProgram()
        {
            if (disposedValue == false)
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

        /// <summary>
        /// Each call looks up the locations by name. A name the program lacks gives -1, and GL
        /// ignores uniform calls at -1 without an error. Matrices are sent with transpose set, as
        /// in SetModel, so view, projection and model reach the shader in one layout.
        /// </summary>
        internal virtual void SetUniforms(Matrix4 view, Matrix4 projection)
        {
            int location = GL.GetUniformLocation(Handle, "view");
            GL.UniformMatrix4(location, true, ref view);
            location = GL.GetUniformLocation(Handle, "projection");
            GL.UniformMatrix4(location, true, ref projection);
        }

        /// <summary>
        /// Same as the two-matrix overload plus baseColor. Excercise01 and Excercise02 reach it
        /// through a FlatShader cast.
        /// </summary>
        internal virtual void SetUniforms(Matrix4 view, Matrix4 projection, Vector3 baseColor)
        {
            int location = GL.GetUniformLocation(Handle, "view");
            GL.UniformMatrix4(location, true, ref view);
            location = GL.GetUniformLocation(Handle, "projection");
            GL.UniformMatrix4(location, true, ref projection);
            location = GL.GetUniformLocation(Handle, "baseColor");
            GL.Uniform3(location, baseColor);
        }

        internal virtual void SetModel(Matrix4 model)
        {
            int location = GL.GetUniformLocation(Handle, "model");
            GL.UniformMatrix4(location, true, ref model);
        }

        internal virtual void SetVec3Uniform(string name, Vector3 baseColor)
        {
            int location = GL.GetUniformLocation(Handle, name);
            GL.Uniform3(location, baseColor);
        }

        internal virtual void SetFloatUniform(string name, float value)
        {
            int location = GL.GetUniformLocation(Handle, name);
            GL.Uniform1(location, value);
        }       
    }
}
