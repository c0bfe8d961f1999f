/*
 * Uploads a bitmap into an OpenGL 2D texture and shows it on a textured square that covers the
 * window. Texture reserves a GL handle when it is built, uploads pixels and filter settings in
 * Initialize, and later overwrites that same storage in UpdateTexture using the unit Initialize
 * saved, so Initialize must run first. Excercise05 hands a window-sized bitmap to a CelticKnot,
 * calls Tile, uploads the bitmap to unit 0, and then builds the panel and texture shader that Draw
 * uses each frame.
 */
using System.Drawing;
using System.Xml.Schema;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;

namespace EvleDor.Excercises
{
    class Texture
    {
        private Bitmap b;
        private TextureUnit unit;
        public int Handle;

        public Texture(Bitmap b)
        {
            this.b = b;
            // GenTexture needs a current GL context, so a Texture can only be built after the
            // window's context exists.
            Handle = GL.GenTexture();
        }

        public void Initialize(TextureUnit unit)
        {
            GL.Enable(EnableCap.Texture2D);
            this.unit = unit;
            GL.ActiveTexture(unit);
            GL.BindTexture(TextureTarget.Texture2D, Handle);
            // Format32bppArgb stores each pixel in memory as blue, green, red, alpha bytes on
            // little-endian machines, which is why the upload below declares Bgra.
            System.Drawing.Imaging.BitmapData data =
                b.LockBits(new System.Drawing.Rectangle(0, 0, this.b.Width, this.b.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadOnly,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            GL.TexImage2D(TextureTarget.Texture2D, 0, PixelInternalFormat.Rgba, this.b.Width, this.b.Height, 0,
                PixelFormat.Bgra, PixelType.UnsignedByte, data.Scan0);
            b.UnlockBits(data);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter,
                (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter,
                (int)TextureMinFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.Repeat);
            GL.Disable(EnableCap.Texture2D);
        }

        public void UpdateTexture(Bitmap nB)
        {
            nB.Save("testingLena.png", System.Drawing.Imaging.ImageFormat.Png);
            GL.ActiveTexture(unit);
            GL.BindTexture(TextureTarget.Texture2D, Handle);
            System.Drawing.Imaging.BitmapData data =
                nB.LockBits(new System.Drawing.Rectangle(0, 0, nB.Width, nB.Height),
                    System.Drawing.Imaging.ImageLockMode.ReadOnly,
                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // TexSubImage2D writes into the storage Initialize created and does not reallocate it,
            // so the new bitmap must be no larger than the first one or GL rejects the call.
            GL.TexSubImage2D(TextureTarget.Texture2D, 0, 0, 0, nB.Width, nB.Height,
                PixelFormat.Bgra, PixelType.UnsignedByte,
                data.Scan0);
            nB.UnlockBits(data);
        }
    }



    class Excercise05 : BasicExcercise
    {
        TexturedSquare panel;
        Texture t;

        public Excercise05(int width, int height) : base(width, height)
        {
            InitializeTexture(width, height);
            // The square is scaled to width × height and shifted by minus half of each, so an
            // 800×600 window gives a translation of (-400, -300).
            panel = new TexturedSquare(new Vector3(-width / 2f, -height / 2f, 0),
                new Vector3(), new Vector3(width, height, 1));
            panel.Initialize();
            shader = new TextureShader("Shaders/tex_shader.vert", "Shaders/tex_shader.frag");
        }

        public override void ChangeSize(int newW, int newH)
        {
            base.ChangeSize(newW, newH);
            // Only the panel is resized here; the texture keeps the size it was built at and is
            // stretched over the new square.
            panel.ScaleVector = new Vector3(newW, newH, 1);
            panel.Translation = new Vector3(-newW / 2f, -newH / 2f, 0);
        }

        private void InitializeTexture(int width, int height)
        {
            Bitmap b = new Bitmap(width, height);
            Syvelia.Excercises.Ex05.CelticKnot knot = new Syvelia.Excercises.Ex05.CelticKnot(b);
            knot.Tile();

            t = new Texture(b);
            t.Initialize(TextureUnit.Texture0);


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
