// Stand-in for OpenTK 4's OpenTK.Windowing.Desktop, .Common and .GraphicsLibraryFramework: a
// GLFW window with a 3.3 core-profile context, through Debian's libglfw.so.3, and the input states
// the program reads. Only the types and members the program calls.
using System.Diagnostics;
using System.Runtime.InteropServices;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.GraphicsLibraryFramework;

namespace OpenTK.Windowing.Common
{
    public readonly struct FrameEventArgs(double time)
    {
        /// <summary>Seconds since the previous frame.</summary>
        public double Time { get; } = time;
    }

    public readonly struct FramebufferResizeEventArgs(Vector2i size)
    {
        public int Width { get; } = size.X;
        public int Height { get; } = size.Y;
    }
}

namespace OpenTK.Windowing.GraphicsLibraryFramework
{
    /// <summary>GLFW's key codes.</summary>
    public enum Keys { Space = 32, R = 82, Escape = 256 }

    /// <summary>
    /// Keys and MouseButton hold only the codes the program reads, whereas OpenTK lists every key
    /// and button; InputState.Update below polls only the listed members, so any other key or
    /// button is never seen as down.
    /// </summary>
    public enum MouseButton { Left = 0 }

    /// <summary>Which of T's values are down this frame and which were down the frame before.</summary>
    public class InputState<T> where T : struct, Enum
    {
        private readonly HashSet<T> down = new();
        private readonly HashSet<T> wasDown = new();

        /// <summary>
        /// In this stub the state is read from GLFW once per frame, after PollEvents, rather than
        /// kept up to date by GLFW callbacks as in OpenTK; Pressed and Released compare with the
        /// set from the previous Update call, so a key held across two frames reads as pressed only
        /// in the first.
        /// </summary>
        internal void Update(Func<T, bool> isDown)
        {
            wasDown.Clear();
            wasDown.UnionWith(down);
            down.Clear();
            down.UnionWith(Enum.GetValues<T>().Where(isDown));
        }

        protected bool Down(T value) => down.Contains(value);
        protected bool Pressed(T value) => down.Contains(value) && !wasDown.Contains(value);
        protected bool Released(T value) => !down.Contains(value) && wasDown.Contains(value);
    }

    public class KeyboardState : InputState<Keys>
    {
        public bool IsKeyDown(Keys key) => Down(key);
        public bool IsKeyPressed(Keys key) => Pressed(key);
    }

    public class MouseState : InputState<MouseButton>
    {
        /// <summary>In client pixels from the window's top-left corner.</summary>
        public Vector2 Position { get; internal set; }

        public bool IsButtonDown(MouseButton button) => Down(button);
        public bool IsButtonPressed(MouseButton button) => Pressed(button);
        public bool IsButtonReleased(MouseButton button) => Released(button);
    }

    internal static class Glfw
    {
        private const string Lib = "libglfw.so.3";
        internal const int Press = 1;
        internal const int ContextVersionMajor = 0x22002, ContextVersionMinor = 0x22003;
        internal const int OpenGLForwardCompat = 0x22006, OpenGLProfile = 0x22008, OpenGLCoreProfile = 0x32001;
        // A key or button pressed and released between two polls still reads as pressed once.
        internal const int StickyKeys = 0x33002, StickyMouseButtons = 0x33003;

        internal static string LastError()
        {
            GetError(out IntPtr description);
            return Marshal.PtrToStringUTF8(description);
        }

        [DllImport(Lib, EntryPoint = "glfwInit")] internal static extern int Init();
        [DllImport(Lib, EntryPoint = "glfwGetError")] internal static extern int GetError(out IntPtr description);
        [DllImport(Lib, EntryPoint = "glfwWindowHint")] internal static extern void WindowHint(int hint, int value);
        [DllImport(Lib, EntryPoint = "glfwCreateWindow")] internal static extern IntPtr CreateWindow(int width, int height, string title, IntPtr monitor, IntPtr share);
        [DllImport(Lib, EntryPoint = "glfwDestroyWindow")] internal static extern void DestroyWindow(IntPtr window);
        [DllImport(Lib, EntryPoint = "glfwMakeContextCurrent")] internal static extern void MakeContextCurrent(IntPtr window);
        [DllImport(Lib, EntryPoint = "glfwGetProcAddress")] internal static extern IntPtr GetProcAddress(string name);
        [DllImport(Lib, EntryPoint = "glfwSwapInterval")] internal static extern void SwapInterval(int interval);
        [DllImport(Lib, EntryPoint = "glfwSwapBuffers")] internal static extern void SwapBuffers(IntPtr window);
        [DllImport(Lib, EntryPoint = "glfwPollEvents")] internal static extern void PollEvents();
        [DllImport(Lib, EntryPoint = "glfwWindowShouldClose")] internal static extern int WindowShouldClose(IntPtr window);
        [DllImport(Lib, EntryPoint = "glfwSetWindowShouldClose")] internal static extern void SetWindowShouldClose(IntPtr window, int value);
        [DllImport(Lib, EntryPoint = "glfwSetInputMode")] internal static extern void SetInputMode(IntPtr window, int mode, int value);
        [DllImport(Lib, EntryPoint = "glfwGetKey")] internal static extern int GetKey(IntPtr window, int key);
        [DllImport(Lib, EntryPoint = "glfwGetMouseButton")] internal static extern int GetMouseButton(IntPtr window, int button);
        [DllImport(Lib, EntryPoint = "glfwGetCursorPos")] internal static extern void GetCursorPos(IntPtr window, out double x, out double y);
        [DllImport(Lib, EntryPoint = "glfwGetWindowSize")] internal static extern void GetWindowSize(IntPtr window, out int width, out int height);
        [DllImport(Lib, EntryPoint = "glfwGetFramebufferSize")] internal static extern void GetFramebufferSize(IntPtr window, out int width, out int height);
    }
}

namespace OpenTK.Windowing.Desktop
{
    public class GameWindowSettings
    {
        /// <summary>
        /// This stub holds no settings, so there is no update or render frequency as in OpenTK;
        /// frames here are paced only by the swap interval of 1 set in GameWindow's constructor,
        /// once the program calls SwapBuffers.
        /// </summary>
        public static GameWindowSettings Default => new();
    }

    public class NativeWindowSettings
    {
        public Vector2i ClientSize { get; set; } = (640, 360);
        public string Title { get; set; } = "";
    }

    public class GameWindow : IDisposable
    {
        private readonly IntPtr window;
        private Vector2i framebufferSize;

        public KeyboardState KeyboardState { get; } = new();
        public MouseState MouseState { get; } = new();

        public GameWindow(GameWindowSettings gameWindowSettings, NativeWindowSettings nativeWindowSettings)
        {
            if (Glfw.Init() == 0) throw new InvalidOperationException("GLFW could not start: " + Glfw.LastError());
            Glfw.WindowHint(Glfw.ContextVersionMajor, 3);
            Glfw.WindowHint(Glfw.ContextVersionMinor, 3);
            Glfw.WindowHint(Glfw.OpenGLProfile, Glfw.OpenGLCoreProfile);
            Glfw.WindowHint(Glfw.OpenGLForwardCompat, 1);
            window = Glfw.CreateWindow(nativeWindowSettings.ClientSize.X, nativeWindowSettings.ClientSize.Y,
                nativeWindowSettings.Title, IntPtr.Zero, IntPtr.Zero);
            if (window == IntPtr.Zero) throw new InvalidOperationException("GLFW could not open a window with an OpenGL 3.3 core context: " + Glfw.LastError());
            Glfw.MakeContextCurrent(window);
            Glfw.SwapInterval(1);
            Glfw.SetInputMode(window, Glfw.StickyKeys, 1);
            Glfw.SetInputMode(window, Glfw.StickyMouseButtons, 1);
            Graphics.OpenGL4.GL.Api = Silk.NET.OpenGL.GL.GetApi(Glfw.GetProcAddress);
            framebufferSize = FramebufferSize();
        }

        public Vector2i ClientSize
        {
            get
            {
                Glfw.GetWindowSize(window, out int width, out int height);
                return (width, height);
            }
        }

        private Vector2i FramebufferSize()
        {
            Glfw.GetFramebufferSize(window, out int width, out int height);
            return (width, height);
        }

        /// <summary>Calls OnLoad, then each frame polls events and updates and renders, until Close.</summary>
        public void Run()
        {
            OnLoad();
            var clock = Stopwatch.StartNew();
            while (Glfw.WindowShouldClose(window) == 0)
            {
                Glfw.PollEvents();
                KeyboardState.Update(key => Glfw.GetKey(window, (int)key) == Glfw.Press);
                MouseState.Update(button => Glfw.GetMouseButton(window, (int)button) == Glfw.Press);
                Glfw.GetCursorPos(window, out double x, out double y);
                MouseState.Position = new Vector2((float)x, (float)y);

                Vector2i size = FramebufferSize();
                if (size != framebufferSize)
                {
                    framebufferSize = size;
                    OnFramebufferResize(new FramebufferResizeEventArgs(size));
                }

                var frame = new FrameEventArgs(clock.Elapsed.TotalSeconds);
                clock.Restart();
                OnUpdateFrame(frame);
                OnRenderFrame(frame);
            }
        }

        public void Close() => Glfw.SetWindowShouldClose(window, 1);

        public void SwapBuffers() => Glfw.SwapBuffers(window);

        /// <summary>
        /// This stub calls only these four hooks; OpenTK's GameWindow also raises others, such as
        /// OnUnload, OnResize and the key and mouse events, which never happen here.
        /// </summary>
        protected virtual void OnLoad() { }
        protected virtual void OnFramebufferResize(FramebufferResizeEventArgs e) { }
        protected virtual void OnUpdateFrame(FrameEventArgs args) { }
        protected virtual void OnRenderFrame(FrameEventArgs args) { }

        public void Dispose()
        {
            // GLFW stays initialised for the rest of the process, for the next window.
            Glfw.DestroyWindow(window);
        }
    }
}
