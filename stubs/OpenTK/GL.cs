// Stand-in for OpenTK 4's OpenTK.Graphics.OpenGL4 and OpenTK.Graphics.OpenGL: the GL functions
// the program calls, handed on to Silk.NET.OpenGL, and the enums with GL's own constant values.
using OpenTK.Mathematics;
using SilkGL = Silk.NET.OpenGL;
using GLEnum = Silk.NET.OpenGL.GLEnum;

namespace OpenTK.Graphics.OpenGL
{
    /// <summary>The same functions as OpenGL4.GL.</summary>
    public class GL : OpenGL4.GL { }

    /// <summary>
    /// Only the two bits the program clears; OpenTK's ClearBufferMask also has a stencil bit and
    /// others.
    /// </summary>
    [Flags]
    public enum ClearBufferMask { DepthBufferBit = 0x0100, ColorBufferBit = 0x4000 }
}

namespace OpenTK.Graphics.OpenGL4
{
    public unsafe class GL
    {
        /// <summary>Loaded by GameWindow once its context is current.</summary>
        internal static SilkGL.GL Api;

        public static void ClearColor(float r, float g, float b, float a) => Api.ClearColor(r, g, b, a);
        public static void Clear(OpenGL.ClearBufferMask mask) => Api.Clear((uint)mask);
        public static void Viewport(int x, int y, int width, int height) => Api.Viewport(x, y, (uint)width, (uint)height);
        public static void Enable(EnableCap cap) => Api.Enable((GLEnum)cap);
        public static void Disable(EnableCap cap) => Api.Disable((GLEnum)cap);

        public static int GenVertexArray() => (int)Api.GenVertexArray();
        public static int GenBuffer() => (int)Api.GenBuffer();
        public static void BindVertexArray(int array) => Api.BindVertexArray((uint)array);
        public static void BindBuffer(BufferTarget target, int buffer) => Api.BindBuffer((GLEnum)target, (uint)buffer);

        public static void BufferData<T>(BufferTarget target, int size, T[] data, BufferUsageHint usage) where T : unmanaged
        {
            fixed (T* p = data) Api.BufferData((GLEnum)target, (nuint)size, p, (GLEnum)usage);
        }

        public static void VertexAttribPointer(int index, int size, VertexAttribPointerType type, bool normalized, int stride, int offset) =>
            Api.VertexAttribPointer((uint)index, size, (GLEnum)type, normalized, (uint)stride, (void*)offset);

        public static void EnableVertexAttribArray(int index) => Api.EnableVertexAttribArray((uint)index);

        public static void DrawElements(PrimitiveType mode, int count, DrawElementsType type, int offset) =>
            Api.DrawElements((GLEnum)mode, (uint)count, (GLEnum)type, (void*)offset);

        public static int CreateShader(ShaderType type) => (int)Api.CreateShader((GLEnum)type);
        public static void ShaderSource(int shader, string source) => Api.ShaderSource((uint)shader, source);
        public static void CompileShader(int shader) => Api.CompileShader((uint)shader);
        public static void GetShader(int shader, ShaderParameter name, out int value) => Api.GetShader((uint)shader, (GLEnum)name, out value);
        public static string GetShaderInfoLog(int shader) => Api.GetShaderInfoLog((uint)shader);
        public static void DeleteShader(int shader) => Api.DeleteShader((uint)shader);

        public static int CreateProgram() => (int)Api.CreateProgram();
        public static void AttachShader(int program, int shader) => Api.AttachShader((uint)program, (uint)shader);
        public static void DetachShader(int program, int shader) => Api.DetachShader((uint)program, (uint)shader);
        public static void LinkProgram(int program) => Api.LinkProgram((uint)program);
        public static void GetProgram(int program, GetProgramParameterName name, out int value) => Api.GetProgram((uint)program, (GLEnum)name, out value);
        public static string GetProgramInfoLog(int program) => Api.GetProgramInfoLog((uint)program);
        public static void UseProgram(int program) => Api.UseProgram((uint)program);
        public static void DeleteProgram(int program) => Api.DeleteProgram((uint)program);

        public static int GetUniformLocation(int program, string name) => Api.GetUniformLocation((uint)program, name);

        public static void UniformMatrix4(int location, bool transpose, ref Matrix4 matrix)
        {
            fixed (Matrix4* p = &matrix) Api.UniformMatrix4(location, 1, transpose, (float*)p);
        }

        public static void Uniform3(int location, Vector3 value) => Api.Uniform3(location, value.X, value.Y, value.Z);
        public static void Uniform1(int location, float value) => Api.Uniform1(location, value);
        public static void Uniform1(int location, int value) => Api.Uniform1(location, value);

        public static int GenTexture() => (int)Api.GenTexture();
        public static void ActiveTexture(TextureUnit unit) => Api.ActiveTexture((GLEnum)unit);
        public static void BindTexture(TextureTarget target, int texture) => Api.BindTexture((GLEnum)target, (uint)texture);
        public static void TexParameter(TextureTarget target, TextureParameterName name, int value) => Api.TexParameter((GLEnum)target, (GLEnum)name, value);

        public static void TexImage2D(TextureTarget target, int level, PixelInternalFormat internalFormat, int width, int height, int border,
            PixelFormat format, PixelType type, IntPtr pixels) =>
            Api.TexImage2D((GLEnum)target, level, (int)internalFormat, (uint)width, (uint)height, border, (GLEnum)format, (GLEnum)type, (void*)pixels);

        public static void TexSubImage2D(TextureTarget target, int level, int x, int y, int width, int height,
            PixelFormat format, PixelType type, IntPtr pixels) =>
            Api.TexSubImage2D((GLEnum)target, level, x, y, (uint)width, (uint)height, (GLEnum)format, (GLEnum)type, (void*)pixels);
    }

    /// <summary>
    /// Each enum below holds only the members the program passes, at GL's own numeric values, which
    /// the methods above cast straight to GLEnum; OpenTK's enums of the same names list many more
    /// members.
    /// </summary>
    public enum EnableCap { Texture2D = 0x0DE1 }
    public enum BufferTarget { ArrayBuffer = 0x8892, ElementArrayBuffer = 0x8893 }
    public enum BufferUsageHint { StaticDraw = 0x88E4, DynamicDraw = 0x88E8 }
    public enum VertexAttribPointerType { Float = 0x1406 }
    public enum PrimitiveType { Lines = 0x0001, Triangles = 0x0004 }
    public enum DrawElementsType { UnsignedInt = 0x1405 }
    public enum ShaderType { FragmentShader = 0x8B30, VertexShader = 0x8B31 }
    public enum ShaderParameter { CompileStatus = 0x8B81 }
    public enum GetProgramParameterName { LinkStatus = 0x8B82 }
    public enum TextureUnit { Texture0 = 0x84C0 }
    public enum TextureTarget { Texture2D = 0x0DE1 }
    public enum TextureParameterName { TextureMagFilter = 0x2800, TextureMinFilter = 0x2801, TextureWrapS = 0x2802 }
    public enum TextureMagFilter { Linear = 0x2601 }
    public enum TextureMinFilter { Linear = 0x2601 }
    public enum TextureWrapMode { Repeat = 0x2901 }
    public enum PixelInternalFormat { Rgba = 0x1908 }
    public enum PixelFormat { Bgra = 0x80E1 }
    public enum PixelType { UnsignedByte = 0x1401 }
}
