/*
 * Shows an image file on the full-window textured square through the fragment shader in
 * dither_shader.frag and passes it the elapsed time each frame. The texture is loaded once at
 * construction and keeps the file's own size, whatever the window size. The stopwatch starts after
 * the shader is built, and Draw sends its reading as the time uniform, so the picture can change
 * over time without any texture update.
 */
using System.Drawing;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;

namespace EvleDor.Excercises
{
    class Excercise07 : BasicExcercise
    {
        TexturedSquare panel;
        Texture t;
        private System.Diagnostics.Stopwatch sw;

        public Excercise07(int width, int height) : base(width, height)
        {
            InitializeTexture(width, height);
            panel = new TexturedSquare(new Vector3(-width / 2f, -height / 2f, 0), 
                new Vector3(), new Vector3(width, height, 1));
            panel.Initialize();
            shader = new TextureShader("Shaders/tex_shader.vert", "Shaders/dither_shader.frag");

            sw = new System.Diagnostics.Stopwatch();
            sw.Start();
        }

        public override void ChangeSize(int newW, int newH)
        {
            base.ChangeSize(newW, newH);
            panel.ScaleVector = new Vector3(newW, newH, 1);
            panel.Translation = new Vector3(-newW / 2f, -newH / 2f, 0);
        }

        private void InitializeTexture(int width, int height)
        {
            Bitmap b = (Bitmap)Bitmap.FromFile("./Input/portalBox.jpg");
            t = new Texture(b);
            t.Initialize(TextureUnit.Texture0);
        }

        public override void Draw(Matrix4 view, Matrix4 projection)
        {
            ClearImage();

            shader.Use();
            // Converts milliseconds to seconds as a float, e.g. 2500 ms gives 2.5; the cast
            // happens before the division, so fractions are kept.
            shader.SetFloatUniform("time", (float)sw.ElapsedMilliseconds / 1000);
            shader.SetUniforms(view, projection);
            panel.Draw(shader);
        }
    }
}
