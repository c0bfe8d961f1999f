using System.Reflection;
using OpenTK.Windowing.Common;
using OpenTK_tutorial;
using SilkGL = Silk.NET.OpenGL;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace OpenTKtutorial.Tests
{
    /// <summary>
    /// The program's window on one exercise; a test calls its frames one by one, as Run does.
    /// </summary>
    internal sealed class TestGame : Game, IDisposable
    {
        public TestGame(int excercise) : base(800, 600, "Game window", excercise)
        {
            OnLoad();
        }

        /// <summary>Disposes the exercise's shader, as Esc does, then the window.</summary>
        public new void Dispose()
        {
            Excercise<EvleDor.Excercises.BasicExcercise>().Escape();
            base.Dispose();
        }

        public T Excercise<T>() => (T)typeof(Game)
            .GetField("currentExcercise", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(this)!;

        public void Frame(double seconds = 0.01)
        {
            OnUpdateFrame(new FrameEventArgs(seconds));
            OnRenderFrame(new FrameEventArgs(seconds));
        }

        /// <summary>RGB of the shown frame at (x, y) from the window's top-left corner.</summary>
        public (int R, int G, int B) Pixel(int x, int y)
        {
            var gl = (SilkGL.GL)typeof(OpenTK.Graphics.OpenGL4.GL)
                .GetField("Api", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
            gl.ReadBuffer(SilkGL.GLEnum.Back);
            gl.ReadPixels(x, 599 - y, 1u, 1u, SilkGL.GLEnum.Rgba, SilkGL.GLEnum.UnsignedByte, out uint rgba);
            return ((int)(rgba & 0xff), (int)(rgba >> 8 & 0xff), (int)(rgba >> 16 & 0xff));
        }
    }
}
