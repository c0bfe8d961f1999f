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
    /// The window that forwards input and resize events to exercise 8 and draws the current
    /// exercise each frame.
    /// </summary>
    public class Game : GameWindow
    {
        private Matrix4 projection;
        private Matrix4 view;

        private double step = .5;
        private bool stepFlag = false;

        private EvleDor.Excercises.Excercise08 ex08;

        private EvleDor.Excercises.BasicExcercise currentExcercise;

        public Game(int width, int height, string title) : base(GameWindowSettings.Default, new NativeWindowSettings() { ClientSize = (width, height), Title = title }) { }

        protected override void OnLoad()
        {

            base.OnLoad();
            GL.ClearColor(0.22f, 0.22f, 0.22f, 1.0f);

            ex08 = new EvleDor.Excercises.Excercise08(base.ClientSize.X, base.ClientSize.Y);
            currentExcercise = ex08;


            // The orthographic size equals the client size in pixels, so one world unit is one
            // pixel with the origin at the centre.
            projection = Matrix4.CreateOrthographic(base.ClientSize.X, base.ClientSize.Y, -0.1f, 100f);
            view = Matrix4.CreateTranslation(0.0f, 0.0f, 0.0f);
        }

        protected override void OnFramebufferResize(FramebufferResizeEventArgs e)
        {
            base.OnFramebufferResize(e);

            GL.Viewport(0, 0, e.Width, e.Height);

            // Rebuilt on resize so the pixel-to-unit mapping stays 1:1.
            projection = Matrix4.CreateOrthographic(base.ClientSize.X, base.ClientSize.Y, -0.1f, 100f);
            currentExcercise.ChangeSize(base.ClientSize.X, base.ClientSize.Y);
        }

        protected override void OnUpdateFrame(FrameEventArgs args)
        {
            base.OnUpdateFrame(args);

            
            if (KeyboardState.IsKeyDown(Keys.Escape))
            {
                currentExcercise.Escape();
                Close();
            }

            // IsButtonPressed is true only on the frame the button goes down, so selection happens
            // once per click. IsButtonDown then drives the drag on every frame.
            if (MouseState.IsButtonPressed(MouseButton.Left))
            {
                Vector2 newLoc = MouseState.Position;
                ex08.MouseClicked(newLoc);
            }

            if (MouseState.IsButtonDown(MouseButton.Left))
            {
                Vector2 newLoc = MouseState.Position;
                ex08.MouseMove(newLoc);
            }

            if (MouseState.IsButtonReleased(MouseButton.Left))
            {
                Vector2 mousePos = MouseState.Position;
                ex08.MouseUp();
            }
        }

        protected override void OnRenderFrame(FrameEventArgs e)
        {
            base.OnRenderFrame(e);

            // Counts down a 0.5 s timer and raises stepFlag each time it expires.
            step -= e.Time;
            if (step < 0)
            {
                step = 0.5;
                stepFlag = true;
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
