/*
 * Points the shader's texture0 sampler at texture unit 0, then lets the base program set the view
 * and projection uniforms.
 */
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;

namespace OpenTK_tutorial.Shaders
{
    class TextureShader : ShaderProgram
    {
        public TextureShader(string vertexPath, string fragmentPath) : base(vertexPath, fragmentPath) { }
        internal override void SetUniforms(Matrix4 view, Matrix4 projection)
        {
            int texLocation = GL.GetUniformLocation(Handle, "texture0");
            // A sampler uniform holds a texture unit index, not a texture handle, so 0 selects
            // whatever texture is bound to unit 0.
            GL.Uniform1(texLocation, 0);
            base.SetUniforms(view, projection);
        }
    }
}
