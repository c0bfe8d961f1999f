/*
 * Extends the base shader program with one flat RGB color uniform, set before the view and
 * projection matrices that the base class handles.
 */
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL4;

namespace OpenTK_tutorial.Shaders
{
    internal class FlatShader : ShaderProgram
    {
        public FlatShader(string vertexPath, string fragmentPath) : base(vertexPath, fragmentPath)
        {
        }

        internal virtual void SetUniforms(Matrix4 view, Matrix4 projection, Vector3 color)
        {
            int vColorLocation = GL.GetUniformLocation(Handle, "baseColor");
            // GL.Uniform3 writes to whichever program is currently in use, so bind this program
            // first; if "baseColor" is not found, the location is -1 and the call does nothing.
            GL.Uniform3(vColorLocation, color);
            base.SetUniforms(view, projection);
        }
    }
}
