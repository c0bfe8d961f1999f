using OpenTK_tutorial.Shaders;
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL4;
using System.Drawing;
using OpenTK_tutorial.Objects;
using System.Drawing.Imaging;

namespace EvleDor.Excercises
{
    /// <summary>
    /// Shows a bitmap texture on a panel that fills the window, centred on the origin.
    /// </summary>
    internal class Excercise04 : BasicExcercise
    {
        TexturedSquare panel;
        Texture t;
        Bitmap image;
        // 0: the 12-gons, 1: the triangle fans, 2: the spiral.
        int tiling = 0;
        
        public Excercise04(int width, int height) : base(width, height)
        {
            InitializeTexture(width, height);
            panel = new TexturedSquare(new Vector3(-width / 2f, -height / 2f, 0), new Vector3(), new Vector3(width, height, 1));
            panel.Initialize();
            shader = new TextureShader("Shaders/tex_shader.vert", "Shaders/tex_shader.frag");
        }
        
        
        /// <summary>
        /// This overrides the base ChangeSize, so width and height fields are updated. The texture
        /// keeps its original pixel size and is stretched to the new size.
        /// </summary>
        public override void ChangeSize(int newW, int newH)
        {
            base.ChangeSize(newW, newH);
            panel.ScaleVector = new Vector3(newW, newH, 1);
            panel.Translation = new Vector3(-newW / 2f, -newH / 2f, 0);
        }

       
        private void InitializeTexture(int width, int height)
        {
            // The bitmap must be drawn before it is handed to Texture, which is bound to unit 0.
            image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
                Example(g);

            t =new Texture(image);
            t.Initialize(TextureUnit.Texture0);

        }

        private void Example(Graphics g)
        {
            if (tiling == 0) new Syvelia.Excercises.Ex04.NGonTiling(image).Tile();
            else if (tiling == 1) new Syvelia.Excercises.Ex04.TriangleTiling(image).Tile();
            else new Syvelia.Excercises.Ex04.TriangleTiling(image).TileSpiral();
        }

        /// <summary>
        /// Draws the next tiling on the same bitmap and uploads it.
        /// </summary>
        public void NextTiling()
        {
            tiling = (tiling + 1) % 3;
            using (Graphics g = Graphics.FromImage(image))
                Example(g);
            t.UpdateTexture(image);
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
