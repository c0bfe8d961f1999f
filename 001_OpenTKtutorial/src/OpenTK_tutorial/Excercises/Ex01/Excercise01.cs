/*
 * Draws one of two demos with the flat shader in green: a still triangle, or a square that bounces
 * inside the window. NextDemo toggles between them, and Draw picks one each frame. The square's
 * motion is timed by the shader's stopwatch. lastTime stays current while the triangle shows, so
 * the first square frame after a switch sees only one frame's delta.
 */
using EvleDor.Excercises;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;

namespace OpenTK_tutorial.Excercises.Ex01
{
    
    internal class Excercise01 : BasicExcercise
    {
        Triangle tri;
        Square sq;
        long lastTime = 0;
        /// <summary>
        /// Position of the square's lower-left corner, in the same units as width and height. stepX
        /// and stepY are always +1 or -1.
        /// </summary>
        float x = 0.5f;
        float y = 0.0f;
        int stepX = 1;
        int stepY = 1;
        bool squareDemo = false;


        public Excercise01(int width, int height) : base(width, height)
        {
            tri = new Triangle(new Vector3(), new Vector3(), 15.0f);
            tri.Initialize();

            sq = new Square(new Vector3(), new Vector3(), 15.0f);
            sq.Initialize();

            shader = new FlatShader("Shaders/flat_shader.vert", "Shaders/flat_shader.frag");
        }


        /// <summary>
        /// Space switches between the two demos.
        /// </summary>
        public void NextDemo()
        {
            squareDemo = !squareDemo;
        }

        public override void Draw(Matrix4 view, Matrix4 projection)
        {
            if (squareDemo)
                NextStepSquare(view, projection);
            else
            {
                DrawingSandbox(view, projection);
                // The square resumes where it stopped instead of jumping by the time it was hidden.
                lastTime = shader.t.ElapsedMilliseconds;
            }
        }

        internal void DrawingSandbox(Matrix4 view, Matrix4 projection)
        {
            ClearImage();
            shader.Use();
            ((FlatShader)shader).SetUniforms(view, projection, new Vector3(0, 1, 0));
            tri.Draw(shader);
        }

        internal void NextStepSquare(Matrix4 view, Matrix4 projection)
        {
            ClearImage();
            long time = shader.t.ElapsedMilliseconds;
            long deltaT = time-lastTime;
            lastTime = time;
            // Direction flips once the corner passes half the size on either side. width / 2 is
            // integer division, so width 801 gives 400.
            if (x < -width / 2) stepX = 1;
            if (y < -height / 2) stepY = 1;
            if (x > width / 2)   stepX = -1;
            if (y > height / 2)   stepY = -1;
            // Speed is 0.1 units per millisecond on each axis, so a 16 ms frame moves the square
            // 1.6 units each way.
            x += stepX*deltaT*0.1f;
            y += stepY*deltaT*0.1f;
               
            sq.Translation = new Vector3(x, y, 0);
            shader.Use();
            ((FlatShader)shader).SetUniforms(view, projection, new Vector3(0, 1, 0));
            sq.Draw(shader);
        }
    }
}
