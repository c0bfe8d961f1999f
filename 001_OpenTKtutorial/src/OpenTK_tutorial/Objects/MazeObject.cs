/*
 * Turns a Maze's cell walls into a line mesh inside the unit square and draws it with GL lines.
 * GenerateNewMaze fills vertices and indices on the CPU. Initialize creates the GL buffers once,
 * and UpdateMaze regenerates the mesh and re-uploads it into those same buffers, so Initialize
 * must come first. Center reads cellsize, the grid size and Scale, so call it after any of them
 * change.
 */
using Excercises;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Shaders;

namespace OpenTK_tutorial.Objects
{
    internal class MazeObject : GameObject
    {
        Maze maze;

        float cellsize;

        public MazeObject( Vector3 translation, Vector3 rotation, float scale) : base()
        {
            maze = new Maze();
            GenerateNewMaze( 10, 10);
            

            Rotation = rotation;
            Translation = translation;
            Scale = scale;
            
        }

        internal void Center()
        {
            // Shifts by half the grid's extent, which includes a one-cell margin on each side,
            // times Scale. With 10 by 10 cells, cellsize is 1/12 and the extent is 12/12 = 1, so
            // at Scale 601 the maze moves by -300.5 on both axes.
            Translation = new Vector3(-(cellsize* (maze.cells.GetLength(1)+2))/2 * Scale, -(cellsize * (maze.cells.GetLength(0) + 2)) / 2 * Scale, 0);
        }

        /// <summary>
        /// Relies on maze.cells having at least m rows and n columns after GenerateMaze. Each cell
        /// adds only its north and west walls, and the block after the loops closes the far edges.
        /// </summary>
        public void GenerateNewMaze( int m, int n)
        {
            maze.GenerateMaze(m, n);
            List<float> vertList = new List<float>();
            List<uint> indList = new List<uint>();
            float cellW = 1.0f / (n + 2);
            float cellh = 1.0f / (m + 2);
            // Taking the smaller size keeps cells square. For m 15 and n 10, cellW is 1/12 and
            // cellh is 1/17, so cellsize is 1/17.
            cellsize = Math.Min(cellh, cellW);
            
            

            for (int i = 0; i < m; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    
                    // Cell (i, j) sits one cellsize in from the origin. r0 is its first corner, r1
                    // the next corner along x, and r2 the next corner along y.
                    float[] r0 = [cellsize+ j * cellsize, cellsize + i * cellsize];
                    float[] r1 = [cellsize + (j + 1) * cellsize, cellsize + i*cellsize];
                    float[] r2 = [cellsize + j * cellsize, cellsize + (i + 1) * cellsize];
                    if (maze.cells[i, j].north)
                    {
                        vertList.Add(r0[0]);
                        vertList.Add(r0[1]);
                        vertList.Add(0);
                        vertList.Add(r1[0]);
                        vertList.Add(r1[1]);
                        vertList.Add(0);
                        // Each vertex is used once, so its index equals the count so far, and the
                        // two new vertices take the next two numbers.
                        indList.Add((uint)indList.Count);
                        indList.Add((uint)indList.Count);
                    }

                    if (maze.cells[i, j].west)
                    {
                        vertList.Add(r0[0]);
                        vertList.Add(r0[1]);
                        vertList.Add(0);
                        vertList.Add(r2[0]);
                        vertList.Add(r2[1]);
                        vertList.Add(0);
                        indList.Add((uint)indList.Count);
                        indList.Add((uint)indList.Count);
                    }

                }
            }
       
            // Two segments: one along y = cellsize + m·cellsize across the full width, and one
            // along x = cellsize + n·cellsize.
            vertList.Add(cellsize);
            vertList.Add(cellsize + m * cellsize);
            vertList.Add(0);
            vertList.Add(cellsize + n * cellsize);
            vertList.Add(cellsize + m * cellsize);
            vertList.Add(0);
            vertList.Add(cellsize + n * cellsize);
            vertList.Add(cellsize);
            vertList.Add(0);
            vertList.Add(cellsize + n * cellsize);
            vertList.Add(cellsize + m * cellsize);
            vertList.Add(0);
            indList.Add((uint)indList.Count);
            indList.Add((uint)indList.Count);
            indList.Add((uint)indList.Count);
            indList.Add((uint)indList.Count);

            vertices = vertList.ToArray();
            indices = indList.ToArray();
        }

        /// <summary>
        /// Follows the same steps as the base Initialize, but vertices hold positions only, three
        /// floats with a 12-byte stride, so only location 0 is set up.
        /// </summary>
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
            GL.VertexAttribPointer(0, 3, VertexAttribPointerType.Float, false, 3 * sizeof(float), 0);
            // 2& : "Name" and EnableVAA
            GL.EnableVertexAttribArray(0);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferObject);
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(uint), indices, BufferUsageHint.DynamicDraw);

            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        public void UpdateMaze( int m, int n)
        {
            // BufferData below reallocates each buffer at the new size, so a maze with more walls
            // fits. The VAO and its attribute layout are reused.
            GenerateNewMaze( m, n);

            GL.BindVertexArray(VertexArrayObject);
            // 0_2 Vertex buffer binding (VBO)
            GL.BindBuffer(BufferTarget.ArrayBuffer, VertexBufferObject);
            // 0_3. copy the vertex data to the buffer
            GL.BufferData(BufferTarget.ArrayBuffer, vertices.Length * sizeof(float), vertices, BufferUsageHint.StaticDraw);

            GL.BindBuffer(BufferTarget.ElementArrayBuffer, ElementBufferObject);
            GL.BufferData(BufferTarget.ElementArrayBuffer, indices.Length * sizeof(uint), indices, BufferUsageHint.DynamicDraw);

            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        public override void Draw(ShaderProgram shader)
        {
            shader.SetModel(model);
            GL.BindVertexArray(VertexArrayObject);
            // Lines reads the indices in pairs, and each pair is one wall segment.
            GL.DrawElements(PrimitiveType.Lines, indices.Length, DrawElementsType.UnsignedInt, 0);
        }
    }
}
