/*
 * Runs a Game of Life scene. The constructor sizes a GameOfLifeObject from the window, initialises
 * and centres it, then loads the flat shader that every draw uses. NextLifeConfig calls the
 * object's UpdateLife, and GenerateLife hands a new m and n to GenerateNewLife. DrawLife clears
 * the frame before drawing with the current view and projection.
 */
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using Syvelia.Objects;
using OpenTK_tutorial.Shaders;
namespace EvleDor.Excercises
{
    internal class Excercise03 : BasicExcercise
    {
        GameOfLifeObject gol;
        int cellsize;
        public Excercise03(int width, int height) : base(width, height)
        {
            gol = new GameOfLifeObject( width, height);
            
            gol.Initialize();

            gol.Center();
            
            shader =  new FlatShader("Shaders/flat_shader.vert", "Shaders/flat_shader.frag");
        }

        public void NextLifeConfig()
        {
            gol.UpdateLife();
        }

        public void GenerateLife(int m, int n, int cellsize)
        {
            this.cellsize = cellsize;
            // Initialize and Center follow in the same order as in the constructor.
            gol.GenerateNewLife( m, n);
            gol.Initialize();
            gol.Center();
        }

        
       
        public override void Draw(Matrix4 view, Matrix4 projection) => DrawLife(view, projection);

        public void DrawLife(Matrix4 view, Matrix4 projection)
        {
            ClearImage();
            shader.Use();
            shader.SetUniforms(view, projection);
            gol.Draw(shader);
        }
    }
}
