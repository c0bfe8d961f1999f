/*
 * A unit quad with texture coordinates, scaled per axis instead of uniformly: ScaleVector takes
 * the place of the base Scale in its own CreateModelMatrix. Initialize sets up a five-float
 * layout, with position at location 0 and texture coordinates at location 8, so the shader it is
 * drawn with must read those locations.
 */
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;

namespace OpenTK_tutorial.Objects
{
    internal class TexturedSquare : GameObject
    {
        private Vector3 scaleVector;

        public Vector3 ScaleVector
        {
            get => scaleVector;
            set
            {
                scaleVector = value;
                CreateModelMatrix();
            }
        }

        public TexturedSquare(Vector3 translation, Vector3 rotation, Vector3 scale) : base()
        {
            // Each vertex is x, y, z, u, v. v is 1 where y is 0 and 0 where y is 1, so v runs
            // opposite to y.
            vertices = new float[4 * 5] {
                0, 0, 0, 0, 1,
                1, 0, 0, 1, 1,
                0, 1, 0, 0, 0,
                1, 1, 0, 1, 0
            };

            indices = new uint[] {
            0, 1, 2, // first triangle
            2, 1, 3}; // second triangle

            // The scale is assigned to the field, not the property, and before the other setters,
            // so every CreateModelMatrix call they trigger already sees it. Setting the base Scale
            // has no effect on this class's matrix.
            scaleVector = scale;
            Translation = translation;
            Rotation = rotation;

            CreateModelMatrix();
        }
        /// <summary>
        /// Same order as the base: scale per axis, then rotations about X, Y and Z in degrees, then
        /// translation.
        /// </summary>
        internal override void CreateModelMatrix()
        {
            model = Matrix4.CreateScale(scaleVector);
            model *= Matrix4.CreateRotationX((float)(Rotation.X * Math.PI / 180));
            model *= Matrix4.CreateRotationY((float)(Rotation.Y * Math.PI / 180));
            model *= Matrix4.CreateRotationZ((float)(Rotation.Z * Math.PI / 180));
            model *= Matrix4.CreateTranslation(Translation);
        }

        public override void Initialize()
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
            GL.VertexAttribPointer(0, 3, VertexAttribPointerType.Float, false, 5 * sizeof(float), 0);
            // 2& : "Name" and EnableVAA
            GL.EnableVertexAttribArray(0);
            // Texture coordinates begin 12 bytes into each 20-byte vertex.
            GL.VertexAttribPointer(8, 2, VertexAttribPointerType.Float, false, 5 * sizeof(float), 3 * sizeof(float));
            GL.EnableVertexAttribArray(8);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferObject);
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(uint), indices, BufferUsageHint.StaticDraw);

            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }
    }
}
