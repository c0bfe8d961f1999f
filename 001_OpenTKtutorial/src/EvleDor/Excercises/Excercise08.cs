/*
 * Loads an image, shows it on the full-window panel and lets mouse input drive an ImageWarper
 * built on that image. The mouse handlers convert window coordinates to bitmap pixels and forward
 * clicks, moves and release to the warper. On each move, the bitmap the warper returns is uploaded
 * into the existing texture with UpdateTexture, so Draw shows the latest result without rebuilding
 * the texture.
 */
using System.Drawing;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;

namespace EvleDor.Excercises
{
    class Excercise08 : BasicExcercise
    {
        TexturedSquare panel;
        Texture t;
        private System.Diagnostics.Stopwatch sw;

        private Bitmap bitmap;
        private Syvelia.Excercises.Ex08.ImageWarper warper;

        public Excercise08(int width, int height) : base(width, height)
        {
            InitializeTexture(width, height);
            panel = new TexturedSquare(new Vector3(-width / 2f, -height / 2f, 0), 
                new Vector3(), new Vector3(width, height, 1));
            panel.Initialize();
            shader = new TextureShader("Shaders/tex_shader.vert", "Shaders/tex_shader.frag");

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
            bitmap = (Bitmap)Bitmap.FromFile("./Input/kocka.jpg");

            warper = new Syvelia.Excercises.Ex08.ImageWarper(bitmap);
            
            t = new Texture(bitmap);
            t.Initialize(TextureUnit.Texture0);
        }

        public void MouseClicked(Vector2 newLoc)
        {
            // Maps window pixels to bitmap pixels by proportion: x = 200 in an 800-wide window
            // over a 400-wide bitmap gives 100. The Y axis is scaled the same way, with no flip.
            warper.MouseClicked(new Point((int)(newLoc.X / width * bitmap.Width),
                (int)(newLoc.Y / height * bitmap.Height)));

        }

        public void MouseMove(Vector2 newLoc)
        {
            var newB = warper.MouseMove(new Point((int)(newLoc.X / width * bitmap.Width),
                (int)(newLoc.Y / height * bitmap.Height)));
            
            // Uploads whatever the warper returned on every move; UpdateTexture overwrites the
            // texture in place, so that bitmap must be no larger than the original image.
            t.UpdateTexture(newB);
        }

        public void MouseUp()
        {
            warper.MouseUp();
        }

        public override void Draw(Matrix4 view, Matrix4 projection)
        {
            ClearImage();

            shader.Use();
            shader.SetUniforms(view, projection);
            panel.Draw(shader);
        }
    }
}
