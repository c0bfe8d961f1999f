using EvleDor.Excercises;
using OpenTK.Mathematics;
using OpenTK_tutorial.Objects;

namespace OpenTK_tutorial.Excercises.Ex01
{
    internal class Excercise01 : BasicExcercise
    {
        private Triangle tri;
        private Square sq;
        long lastTime = 0;
        float x = 0.5f;
        float y = 0.0f;
        int stepX = 1;
        int stepY = 1;
        public Excercise01(int width, int height) : base(width, height)
        {
            
            tri = new Triangle(Vector3.Zero, Vector3.Zero, 15);
            tri.Initialize();
            sq = new Square(Vector3.Zero, Vector3.Zero, 15);
            sq.Initialize();
            shader = new Shaders.FlatShader("Shaders/flat_shader.vert", "Shaders/flat_shader.frag");
        }
        internal void DrawingSandbox(Matrix4 view, Matrix4 projection)
        {
            ClearImage();
            
            ((Shaders.FlatShader)shader).Use();
            ((Shaders.FlatShader)shader).SetUniforms(view, projection, new Vector3(0, 1, 0));
            tri.Draw(shader);
        }

        /// <summary>
        /// Moves the square by deltaTime ms * 0.1, i.e. 100 pixels per second on each axis. An axis
        /// flips direction once it passes half the window size.
        /// </summary>
        internal void NextStepSquare(Matrix4 view, Matrix4 projection)
        {
            ClearImage();
            var time = shader.t.ElapsedMilliseconds;
            var deltaTime = time - lastTime;
            lastTime = time;
            // Checks run before the move, so the square can overshoot the edge by one frame's
            // step.
            if (x < -width/2) stepX = 1;
            if (y < -height/2) stepY  = 1;
            if (x > width/2) stepX = -1;
            if (y > height/2) stepY = -1;
            x += stepX * deltaTime * 0.1f;
            y += stepY * deltaTime * 0.1f;
            sq.Translation = new Vector3(x, y, 0.0f);
            ((Shaders.FlatShader)shader).Use();
            ((Shaders.FlatShader)shader).SetUniforms(view, projection, new Vector3(0, 1, 0));
            sq.Draw(shader);
        }
        
    }
}
