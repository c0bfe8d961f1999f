/*
 * Shows a random maze as GL lines. The constructor builds a MazeObject scaled to the smaller
 * window side plus one, centres it and loads the flat shader. Each Draw clears the frame, sets
 * view, projection and colour, and draws the lines. ResetMaze regenerates the grid in place and
 * must set Scale before centring, because Center reads Scale.
 */
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;
namespace EvleDor.Excercises
{
    internal class Excercise02 : BasicExcercise
    {
        MazeObject mo;
        Random random = new Random();
        public Excercise02(int width, int height) : base(width, height)
        {
            
            float ms = Math.Min(width+1, height+1);
            mo = new MazeObject(new Vector3(-ms / 2, -ms / 2, 0), new Vector3(), ms);
            mo.Initialize();
            mo.Center();
            
            shader = new FlatShader("Shaders/flat_shader.vert", "Shaders/flat_shader.frag");
        }

        public override void Draw(Matrix4 view, Matrix4 projection) => CreateMaze(view, projection);

        internal void CreateMaze(Matrix4 view, Matrix4 projection)
        {
            ClearImage();
            var baseColor = new Vector3(242.0f / 255, 210.0f / 255, 4.0f / 255);
            shader.Use();
            ((FlatShader)shader).SetUniforms(view, projection, baseColor);
            mo.Draw(shader);
        }

        public void ResetMaze()
        {
           
            // m falls in 10..19 and n in 10..14, since the bound passed to Next is exclusive.
            int m = random.Next(10)+10;
            int n = random.Next(5) + 10;

            mo.UpdateMaze(m, n);

            float ms = Math.Min(width + 1, height + 1);
            mo.Scale = ms;
            mo.Center();
        }
    }
}
