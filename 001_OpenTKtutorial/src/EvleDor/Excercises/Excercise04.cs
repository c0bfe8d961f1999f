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
        
        public Excercise04(int width, int height) : base(width, height)
        {
            InitializeTexture(width, height);
            panel = new TexturedSquare(new Vector3(-width / 2f, -height / 2f, 0), new Vector3(), new Vector3(width, height, 1));
            panel.Initialize();
            shader = new TextureShader("Shaders/tex_shader.vert", "Shaders/tex_shader.frag");
        }
        
        
        /// <summary>
        /// This hides the base ChangeSize, so width and height fields are not updated. The texture
        /// keeps its original pixel size and is stretched to the new size.
        /// </summary>
        public void ChangeSize(int newW, int newH)
        {
            panel.ScaleVector = new Vector3(newW, newH, 1);
            panel.Translation = new Vector3(-newW / 2f, -newH / 2f, 0);
        }

       
        private void InitializeTexture(int width, int height)
        {
            // The bitmap must be drawn before it is handed to Texture, which is bound to unit 0.
            Bitmap image = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(image);
            Example(g);

            t =new Texture(image);
            t.Initialize(TextureUnit.Texture0);

        }

        private void Example(Graphics g)
        {
        }

        public void Draw(Matrix4 view, Matrix4 projection)
        {
            ClearImage();
            ((TextureShader)shader).Use();
            shader.SetUniforms(view, projection);
            panel.Draw(shader);
        }
        
    }
}
