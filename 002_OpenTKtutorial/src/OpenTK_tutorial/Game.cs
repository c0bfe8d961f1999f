using OpenTK.Mathematics;
using OpenTK.Windowing.Desktop;
using OpenTK.Graphics.OpenGL;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.GraphicsLibraryFramework;
using OpenTK_tutorial.Shaders;
using OpenTK_tutorial.Excercises.Ex01;
using EvleDor.Excercises;

namespace OpenTK_tutorial
{
    public class Game : GameWindow
    {
        
        private Matrix4 projection;
        private Matrix4 view;
        private Excercise01 ex01;
        private Excercise02 ex02;
        public Game(int width, int height, string title) : base(GameWindowSettings.Default,
            new NativeWindowSettings() { ClientSize = (width, height), Title = title })
        {}

        protected override void OnLoad()
        {
            base.OnLoad();

            GL.ClearColor(0.22f, 0.22f, 0.22f, 1.0f);

            ex01 = new Excercise01(ClientSize.X, ClientSize.Y);
            ex02 = new Excercise02(ClientSize.X, ClientSize.Y);
            // Orthographic projection with the client size in pixels, centred on the origin, so
            // one world unit is one pixel.
            projection = Matrix4.CreateOrthographic((float)ClientSize.X, (float)ClientSize.Y, -0.1f, 100f);
            view = Matrix4.CreateTranslation(0.0f, 0.0f, 0.0f);
        }
        protected override void OnFramebufferResize(FramebufferResizeEventArgs e)
        {
            base.OnFramebufferResize(e);

            GL.Viewport(0, 0, e.Width, e.Height);
            // ClientSize is used instead of e.Width/e.Height so the projection and the exercises
            // keep the same units as in OnLoad.
            projection = Matrix4.CreateOrthographic((float)ClientSize.X, (float)ClientSize.Y, -0.1f, 100f);
            ex01.ChangeSize(ClientSize.X, ClientSize.Y);
            ex02.ChangeSize(ClientSize.X, ClientSize.Y);
        }


        protected override void OnUpdateFrame(FrameEventArgs args)
        {
            base.OnUpdateFrame(args);
            // Shaders are disposed before Close while the GL context still exists.
            if (KeyboardState.IsKeyDown(Keys.Escape))
            {
                ex01.Escape();
                ex02.Escape();
                Close();
            }
            // IsKeyPressed is true only on the frame the key goes down, so holding R builds just
            // one maze.
            if (KeyboardState.IsKeyPressed(Keys.R))
            {
                ex02.ResetMaze();
            }
            
        }

        protected override void OnRenderFrame(FrameEventArgs e)
        {
            base.OnRenderFrame(e);
            RenderScene();
            SwapBuffers();
        }

        private void RenderScene()
        {
 
            ex02.DrawingSandbox(view, projection);
        }


    }

    public class Program
    {
        public static void Main(string[] args)
        {
            using (var game = new Game(800, 600, "Game window"))
            {
                game.Run();

            }
        }
    }
}
