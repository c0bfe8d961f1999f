using System;
using System.Collections.Generic;
using System.Linq;

namespace Excercises
{
    internal class Cell
    {
        public int row;
        public int col;
        public bool north;
        public bool west;
        public bool visited;
        public Cell(int row, int col)
        {
            this.row = row;
            this.col = col;
            north = true;
            west = true;
            visited = false;
        }
    }

    internal class Maze
    {
        public Cell[,] cells;

        private Random r;


        /// <summary>
        /// Builds a fresh m by n grid, so m and n must both be at least 1 or cells[0, 0] throws.
        /// </summary>
        public void GenerateMaze(int m, int n)
        {
            r = new Random();
            InitGrid(m, n);

            GenMazeStack();
        }

        /// <summary>
        /// Iterative depth-first backtracker starting at cell (0, 0). The grid is connected, so
        /// every cell ends up visited and the open walls form a spanning tree with exactly one path
        /// between any two cells.
        /// </summary>
        private void GenMazeStack()
        {
            var stack = new Stack<Cell>();
            stack.Push(cells[0, 0]);
            cells[0, 0].visited = true;

            while (stack.Count > 0)
            {
                var c = stack.Pop();
                var nns = GetUnvisitedNns(c);
                // A cell with no unvisited neighbours is simply dropped, which is the backtracking
                // step.
                if (nns.Count > 0)
                {
                    var element = r.Next(nns.Count);
                    var d = nns[element]; // choose destination

                    // remove wall
                    if (d.row == c.row)
                    {
                        if (d.col < c.col)
                            c.west = false;
                        else
                            d.west = false;
                    }
                    else if (d.col == c.col)
                    {
                        if (d.row < c.row)
                            c.north = false;
                        else
                            d.north = false;
                    }

                    d.visited = true;
                    // Push c back before d, so d is explored next and c is popped again later to
                    // try its remaining neighbours.
                    stack.Push(c);
                    stack.Push(d);
                }
            }

        }

        /// <summary>
        /// Recursive form of the same carving, with recursion depth of up to m*n cells.
        /// </summary>
        private void GenMazeRec(int row, int col)
        {
            var c = cells[row, col];
            c.visited = true;
            var nns = GetUnvisitedNns(c);
            while (nns.Count != 0)
            {
                var element = r.Next(nns.Count);
                var d = nns[element]; // choose destination

                // remove wall
                if (d.row == c.row)
                {
                    if (d.col < c.col)
                        c.west = false;
                    else
                        d.west = false;
                }
                else if (d.col == c.col)
                {
                    if (d.row < c.row)
                        c.north = false;
                    else
                        d.north = false;
                }

                GenMazeRec(d.row, d.col);
                // The recursive call marks more cells visited, so the neighbour list has to be
                // rebuilt rather than reused.
                nns = GetUnvisitedNns(c);
            }
        }

        private void InitGrid(int m, int n)
        {
            cells = new Cell[m, n];
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                {
                    cells[i, j] = new Cell(i, j);
                }
            }
        }

        /// <summary>
        /// Returns in-bounds neighbours that are not yet visited, in the order north (row-1),
        /// south, east, west.
        /// </summary>
        private List<Cell> GetUnvisitedNns(Cell c)
        {
            int n = c.row - 1;
            int s = c.row + 1;
            int e = c.col + 1;
            int w = c.col - 1;
            var nns = new List<Cell>();
            if (n >= 0 && !cells[n, c.col].visited)
                nns.Add(cells[n, c.col]);
            if (s < cells.GetLength(0) && !cells[s, c.col].visited)
                nns.Add(cells[s, c.col]);
            if (e < cells.GetLength(1) && !cells[c.row, e].visited)
                nns.Add(cells[c.row, e]);
            if (w >= 0 && !cells[c.row, w].visited)
                nns.Add(cells[c.row, w]);
            return nns;

        }
    }
}
