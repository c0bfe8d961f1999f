/*
 * Hosts one exercise in an OpenTK window. OnLoad builds the exercise chosen in the constructor and
 * keeps it as currentExcercise; for exercises 1 to 4 and 8, it also stores it in a typed field so
 * that exercise-specific methods can be called. The other typed fields stay null, and the
 * null-conditional calls in the update loop rely on that. Each frame, OnUpdateFrame forwards
 * Escape, Space, R and mouse input, and OnRenderFrame advances exercise 3 on a half-second timer
 * and draws. A framebuffer resize rebuilds the projection and passes the new size to the exercise.
 */
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.Desktop;
using OpenTK.Windowing.GraphicsLibraryFramework;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;
using Syvelia.Excercises.Ex04;
using EvleDor.Excercises;

namespace OpenTK_tutorial
{
    /// <summary>
    /// The window that runs one exercise, forwards input and resize events to it and draws it
    /// each frame.
    /// </summary>
    public class Game : GameWindow
    {
        /// <summary>
        /// Orthographic, one unit per client pixel, centred on the origin, depth -0.1 to 100;
        /// rebuilt on resize.
        /// </summary>
        private Matrix4 projection;
        /// <summary>
        /// Identity translation, never changed afterwards.
        /// </summary>
        private Matrix4 view;

        /// <summary>
        /// Seconds left until the next life step, counted down in OnRenderFrame.
        /// </summary>
        private double step = .5;
        /// <summary>
        /// Set when step runs out and cleared in the same frame.
        /// </summary>
        private bool stepFlag = false;

        /// <summary>
        /// Any value outside 1 to 7 falls through to exercise 8 in the switch.
        /// </summary>
        private int excercise;
        private OpenTK_tutorial.Excercises.Ex01.Excercise01 ex01;
        private EvleDor.Excercises.Excercise02 ex02;
        private EvleDor.Excercises.Excercise03 ex03;
        private EvleDor.Excercises.Excercise04 ex04;
        private EvleDor.Excercises.Excercise08 ex08;

        private EvleDor.Excercises.BasicExcercise currentExcercise;

        /// <summary>
        /// excercise is the number, 1 to 8, of the exercise to run; each binds its own texture to
        /// unit 0, so one runs at a time.
        /// </summary>
        public Game(int width, int height, string title, int excercise = 8) : base(GameWindowSettings.Default, new NativeWindowSettings() { ClientSize = (width, height), Title = title })
        {
            this.excercise = excercise;
        }

        protected override void OnLoad()
        {

            base.OnLoad();
            GL.ClearColor(0.22f, 0.22f, 0.22f, 1.0f);

            int w = base.ClientSize.X, h = base.ClientSize.Y;
            // Each arm assigns the typed field and the shared reference together. Exercises 5 to 7
            // get only Escape, resize and draw handling, because no typed field holds them.
            currentExcercise = excercise switch
            {
                1 => ex01 = new OpenTK_tutorial.Excercises.Ex01.Excercise01(w, h),
                2 => ex02 = new EvleDor.Excercises.Excercise02(w, h),
                3 => ex03 = new EvleDor.Excercises.Excercise03(w, h),
                4 => ex04 = new EvleDor.Excercises.Excercise04(w, h),
                5 => new EvleDor.Excercises.Excercise05(w, h),
                6 => new EvleDor.Excercises.Excercise06(w, h),
                7 => new EvleDor.Excercises.Excercise07(w, h),
                _ => ex08 = new EvleDor.Excercises.Excercise08(w, h),
            };


            projection = Matrix4.CreateOrthographic(base.ClientSize.X, base.ClientSize.Y, -0.1f, 100f);
            view = Matrix4.CreateTranslation(0.0f, 0.0f, 0.0f);
        }

        protected override void OnFramebufferResize(FramebufferResizeEventArgs e)
        {
            base.OnFramebufferResize(e);

            // The viewport uses framebuffer pixels, while the projection below uses the client
            // size.
            GL.Viewport(0, 0, e.Width, e.Height);

            projection = Matrix4.CreateOrthographic(base.ClientSize.X, base.ClientSize.Y, -0.1f, 100f);
            // Keeps the exercise's layout in step with the new client size.
            currentExcercise.ChangeSize(base.ClientSize.X, base.ClientSize.Y);
        }

        protected override void OnUpdateFrame(FrameEventArgs args)
        {
            base.OnUpdateFrame(args);

            
            if (KeyboardState.IsKeyDown(Keys.Escape))
            {
                // The exercise's Escape runs before the window closes.
                currentExcercise.Escape();
                Close();
            }

            // IsKeyPressed is true only on the frame the key goes down, so holding a key acts once.
            if (KeyboardState.IsKeyPressed(Keys.Space))
            {
                ex01?.NextDemo();
                ex04?.NextTiling();
            }

            if (KeyboardState.IsKeyPressed(Keys.R))
            {
                ex02?.ResetMaze();
                // Integer division: at 800x600, Math.Min(80, 30) gives 30.
                ex03?.GenerateLife(20, 10, Math.Min(ClientSize.X / 10, ClientSize.Y / 20));
            }

            // The mouse goes to exercise 8 alone.
            if (ex08 == null)
                return;

            if (MouseState.IsButtonPressed(MouseButton.Left))
            {
                ex08.MouseClicked(MouseState.Position);
            }

            // IsButtonDown stays true while the button is held, so MouseMove runs every frame of a
            // drag, starting in the same frame right after MouseClicked.
            if (MouseState.IsButtonDown(MouseButton.Left))
            {
                ex08.MouseMove(MouseState.Position);
            }

            if (MouseState.IsButtonReleased(MouseButton.Left))
            {
                // Ends the drag that MouseClicked began.
                ex08.MouseUp();
            }
        }

        protected override void OnRenderFrame(FrameEventArgs e)
        {
            base.OnRenderFrame(e);

            // e.Time is the seconds since the last frame. Resetting to 0.5 drops any overshoot, so
            // exercise 3 advances roughly twice a second and at most once per frame.
            step -= e.Time;
            if (step < 0)
            {
                step = 0.5;
                stepFlag = true;
            }

            if (stepFlag)
            {
                // Only exercise 3 is stepped on the timer.
                ex03?.NextLifeConfig();
                stepFlag = false;
            }

            RenderScene();

            SwapBuffers();
        }

        private void RenderScene()
        {
            currentExcercise.Draw(view, projection);
        }
    }
}
