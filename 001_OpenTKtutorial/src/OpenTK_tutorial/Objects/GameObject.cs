/*
 * Base for meshes drawn as indexed triangles. A subclass fills vertices and indices, then
 * Initialize copies them into a VAO with a vertex buffer and an element buffer. Translation,
 * Rotation and Scale each rebuild the model matrix when assigned, and Draw sends that matrix to
 * the shader before the draw call. Initialize must run once, with a GL context current, before any
 * Draw.
 */
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Shaders;

namespace OpenTK_tutorial.Objects
{
    internal class GameObject
    {
        /// <summary>
        /// Interleaved per-vertex floats. This class reads six per vertex: three at location 0 and
        /// three at location 2.
        /// </summary>
        public float[] vertices;
        public uint[] indices;

        internal int VertexBufferObject;
        internal int VertexArrayObject;
        internal int ElementBufferObject;
        public Matrix4 model = Matrix4.Identity;

        private Vector3 translation;
        private Vector3 rotation;
        private float scale;
        public Vector3 Translation { get => translation; 
            set
            {
                translation = value;
                CreateModelMatrix();
            }
        }

        public Vector3 Rotation { get => rotation;
            set
            {
                rotation = value;
                CreateModelMatrix();
            }
        }

        public float Scale { get => scale; 
            set
            {
                scale = value;
                CreateModelMatrix();
            }
        }

        public GameObject()
        {
           
        }

        public virtual void Initialize()
        {
            // 0_0. Allocate
            VertexArrayObject = GL.GenVertexArray();
            VertexBufferObject = GL.GenBuffer();
            ElementBufferObject = GL.GenBuffer();
            // 0_1. Vertex array binding (VAO)
            GL.BindVertexArray(VertexArrayObject);
            // 0_2 Vertex buffer binding (VBO)
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferObject);
            // 0_3. copy the vertex data to the buffer
            GL.BufferData(BufferTarget.ArrayBuffer, vertices.Length *
           sizeof(float), vertices, BufferUsageHint.StaticDraw);
            // Setup the VAO
            // 1. Describe layout of the data
            GL.VertexAttribPointer(0, 3, VertexAttribPointerType.Float, false, 6 * sizeof(float), 0);
            // 2& : "Name" and EnableVAA
            GL.EnableVertexAttribArray(0);
            // The second attribute starts 12 bytes into each 24-byte vertex.
            GL.VertexAttribPointer(2, 3, VertexAttribPointerType.Float, false, 6 * sizeof(float), 3* sizeof(float));
            GL.EnableVertexAttribArray(2);

            // The element buffer binding is stored in the VAO still bound here, so Draw only needs
            // to bind the VAO. Unbinding ArrayBuffer afterwards leaves the VAO's attributes in
            // place.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferObject);
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(uint), indices, BufferUsageHint.StaticDraw);
            
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        public virtual void Draw(ShaderProgram shader)
        {
            shader.SetModel(model);
            GL.BindVertexArray(VertexArrayObject);
            GL.DrawElements(PrimitiveType.Triangles, indices.Length, DrawElementsType.UnsignedInt, 0);
        }

        /// <summary>
        /// OpenTK uses row vectors, so a vertex is scaled first, then rotated about X, Y and Z in
        /// that order, then translated. Rotation is in degrees, so 90 becomes π/2 radians.
        /// </summary>
        internal virtual void CreateModelMatrix()
        {
            model = Matrix4.CreateScale(Scale);
            model *= Matrix4.CreateRotationX((float)(Rotation.X * Math.PI / 180));
            model *= Matrix4.CreateRotationY((float)(Rotation.Y * Math.PI / 180));
            model *= Matrix4.CreateRotationZ((float)(Rotation.Z * Math.PI / 180));
            model *= Matrix4.CreateTranslation(Translation);
        }

        /// <summary>
        /// The program must be in use first, because glUniform writes to the current program.
        /// </summary>
        internal void SetColor(Vector3 color, ShaderProgram shader)
        {
            shader.SetVec3Uniform("baseColor", color);
        }    
        
    }
}
