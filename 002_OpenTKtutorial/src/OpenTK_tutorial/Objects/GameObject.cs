using System;
using System.Collections.Generic;
using System.Linq;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Graphics;
using OpenTK_tutorial.Shaders;

namespace OpenTK_tutorial.Objects
{
    internal class GameObject
    {
        public float[] vertices;
        public uint[] indices;
        internal int VertexBufferObject;
        internal int VertexArrayObject;
        internal int ElementBufferObject;
        private Vector3 translation;
        private Vector3 rotation;
        private float scale;
        public Matrix4 model = Matrix4.Identity;

        public Vector3 Translation
        {
            get { return translation; }
            set
            {
                translation = value;
                CreateModelMatrix();
            }
        }
        public Vector3 Rotation
        {
            get { return rotation; }
            set
            {
                rotation = value;
                CreateModelMatrix();
            }
        }
        public float Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                CreateModelMatrix();
            }
        }

        /// <summary>
        /// Layout is six floats per vertex: position at attribute 0 and normal at attribute 2,
        /// offset three floats.
        /// </summary>
        public virtual void Initialize()
        {
            VertexArrayObject = GL.GenVertexArray();
            VertexBufferObject = GL.GenBuffer();
            ElementBufferObject = GL.GenBuffer();
            GL.BindVertexArray(VertexArrayObject); // bind vao for the actual handeling
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferObject);
            GL.BufferData(BufferTarget.ArrayBuffer, vertices.Length * sizeof(float), vertices, BufferUsageHint.StaticDraw);
            GL.VertexAttribPointer(0, 3, VertexAttribPointerType.Float, false, 6 * sizeof(float), 0); // with EBO
          
            GL.EnableVertexAttribArray(0);


            GL.VertexAttribPointer(2, 3, VertexAttribPointerType.Float, false, 6 * sizeof(float), 3 * sizeof(float));
            GL.EnableVertexAttribArray(2);

            // EBO fuer DrawElements
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferObject);
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(uint), indices, BufferUsageHint.StaticDraw);
            // Unbinding the array buffer does not affect the VAO. Unbinding the element buffer
            // here would.
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        

        public virtual void Draw(ShaderProgram shader)
        {
            shader.SetModel(model);

            GL.BindVertexArray(VertexArrayObject);
            GL.DrawElements(PrimitiveType.Triangles, indices.Length, DrawElementsType.UnsignedInt, 0);


        }

        /// <summary>
        /// OpenTK uses row vectors, so this applies scale first, then X, Y and Z rotations (degrees
        /// to radians), then translation.
        /// </summary>
        internal void CreateModelMatrix()
        {
            model = Matrix4.CreateScale(Scale);
            model *= Matrix4.CreateRotationX((float)(Rotation.X * Math.PI / 180));
            model *= Matrix4.CreateRotationY((float)(Rotation.Y * Math.PI / 180));
            model *= Matrix4.CreateRotationZ((float)(Rotation.Z * Math.PI / 180));
            model *= Matrix4.CreateTranslation(Translation);
        }
    }

    /// <summary>
    /// Maze drawn as line segments in the unit square, with position-only vertices scaled by Scale.
    /// </summary>
    internal class MazeObject : GameObject
    {
        private global::Excercises.Maze maze;
        float cellsize;
        public MazeObject(Vector3 translation, Vector3 rotation, float scale)
        {
            this.maze = new global::Excercises.Maze();
            GenerateNewMaze(10, 10);
            Rotation = rotation;
            Translation = translation;
            Scale = scale;
           
        }

        /// <summary>
        /// Moves the unit-square drawing so its centre sits at the origin, the centre of the
        /// orthographic view.
        /// </summary>
        internal void Center()
        {
            this.Translation = new Vector3(-Scale / 2, -Scale / 2, 0);
        }

        public void GenerateNewMaze(int m, int n)
        {
            maze.GenerateMaze( m, n);
            List<float> verticesList = new List<float>();
            List<uint> indicesList = new List<uint>();
            // One cell of margin on each side. Example: m=15, n=10 gives min(1/17, 1/12) ≈ 0.0588,
            // so the grid spans 0.0588..0.647 in x and 0.0588..0.941 in y.
            var distx = 1.0f / (n+2);
            var disty = 1.0f / (m+2);
            cellsize = Math.Min(disty, distx);

            for (int i = 0;i < m; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    // no and no2 are the ends of the north wall at the cell's lower y edge. no and
                    // wo are the ends of the west wall at its lower x edge.
                    float[] no = { cellsize + (j * cellsize), cellsize + (i * cellsize) };
                    float[] no2 = { cellsize + (j + 1) * cellsize, cellsize + (i * cellsize) };
                    float[] wo = { cellsize + (j * cellsize), cellsize + (i + 1) * cellsize };
                    if (maze.cells[i,j].north)
                    {
                        verticesList.Add(no[0]);
                        verticesList.Add(no[1]);
                        verticesList.Add(0);

                        verticesList.Add(no2[0]);
                        verticesList.Add(no2[1]);
                        verticesList.Add(0f);
                        // Every vertex gets its own index, so the index count always equals the
                        // vertex count and the next index is the current count.
                        indicesList.Add((uint)indicesList.Count);
                        indicesList.Add((uint)indicesList.Count);
                    }

                    if (maze.cells[i,j].west)
                    {
                        verticesList.Add(no[0]);
                        verticesList.Add(no[1]);
                        verticesList.Add(0);

                        verticesList.Add(wo[0]);
                        verticesList.Add(wo[1]);
                        verticesList.Add(0f);
                        indicesList.Add((uint)indicesList.Count);
                        indicesList.Add((uint)indicesList.Count);
                    }
                }
            }
            // Only north and west walls are stored, so the outer top (y at row m) and right (x at
            // column n) borders are added as two extra lines.
            verticesList.Add(cellsize);
            verticesList.Add(cellsize + (m * cellsize));
            verticesList.Add(0);
            verticesList.Add(cellsize + (n * cellsize));
            verticesList.Add(cellsize + (m * cellsize));
            verticesList.Add(0);
            verticesList.Add(cellsize + (n * cellsize));
            verticesList.Add(cellsize);
            verticesList.Add(0);

            verticesList.Add(cellsize + (n * cellsize));
            verticesList.Add(cellsize + (m * cellsize));
            verticesList.Add(0);
            indicesList.Add((uint)indicesList.Count);
            indicesList.Add((uint)indicesList.Count);
            indicesList.Add((uint)indicesList.Count);
            indicesList.Add((uint)indicesList.Count);

            vertices = verticesList.ToArray();
            indices = indicesList.ToArray();
        }

        public override void Initialize()
        {
            VertexArrayObject = GL.GenVertexArray();
            VertexBufferObject = GL.GenBuffer();
            ElementBufferObject = GL.GenBuffer();
            GL.BindVertexArray(VertexArrayObject); // bind vao for the actual handeling
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferObject);
            GL.BufferData(BufferTarget.ArrayBuffer, vertices.Length * sizeof(float), vertices, BufferUsageHint.StaticDraw);
            // Stride of three floats, because maze vertices have no normals.
            GL.VertexAttribPointer(0, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0); // with EBO

            GL.EnableVertexAttribArray(0);

            

            // EBO fuer DrawElements
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferObject);
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(uint), indices, BufferUsageHint.DynamicDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// Reuses the existing VAO and buffers. Binding the VAO first makes the element buffer
        /// upload attach to it.
        /// </summary>
        public void UpdateMaze(int m, int n)
        {
            GenerateNewMaze(m, n);
            GL.BindVertexArray(VertexArrayObject); // bind vao for the actual handeling
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferObject);
            GL.BufferData(BufferTarget.ArrayBuffer, vertices.Length * sizeof(float), vertices, BufferUsageHint.StaticDraw);
            // EBO fuer DrawElements
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferObject);
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(uint), indices, BufferUsageHint.DynamicDraw);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        public override void Draw(ShaderProgram shader)
        {
            shader.SetModel(model);

            GL.BindVertexArray(VertexArrayObject);
            // Lines, not triangles: each consecutive index pair is one wall segment.
            GL.DrawElements(PrimitiveType.Lines, indices.Length, DrawElementsType.UnsignedInt, 0);


        }


    }
}
