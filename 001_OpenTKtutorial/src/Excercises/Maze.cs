/*
 * Builds a rectangular maze with a randomized depth-first search over a grid of Cells.
 * GenerateMaze creates a new Random, fills the grid with fully walled, unvisited cells, and then
 * carves passages from the top-left cell using an explicit stack. Each cell stores only its north
 * and west walls. Removing the wall between two neighbours therefore clears the flag on whichever
 * of them lies lower or further right. GenMazeRec applies the same carving rule recursively, and
 * both versions get their candidate cells from GetUnvisitedNns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Excercises
{
    internal class Maze
    {
        /// <summary>
        /// Indexed [row, col]; null until GenerateMaze runs.
        /// </summary>
        public Cell[,] cells;
        Random r;

        public void GenerateMaze(int rows, int cols)
        {
            r = new Random();

            InitGrid(rows, cols);
            GenMazeStack();

        }

        /// <summary>
        /// Pops a cell; if it still has unvisited neighbours, carves to one at random and pushes
        /// both back. A cell with none is dropped, which is the backtrack. The grid is connected,
        /// so the loop ends with every cell visited; a grid with zero rows or columns throws at
        /// cells[0, 0].
        /// </summary>
        void GenMazeStack()
        {
            Stack<Cell> s = new Stack<Cell>();
            s.Push(cells[0, 0]);
            cells[0, 0].visited = true;

            while (s.Count > 0)
            {
                Cell current = s.Pop();
                List<Cell> nn = GetUnvisitedNns(current);
                if (nn.Count > 0)
                {
                    Cell child = nn[r.Next(nn.Count)];

                    // Neighbours always share a row or a column. For current (2,3) and child
                    // (2,2), the shared wall is current's west wall; for child (2,4), it is the
                    // child's west wall.
                    if (child.row == current.row)
                        if (child.col < current.col)
                            current.west = false;
                        else
                            child.west = false;
                    else if (child.col == current.col)
                        if (child.row < current.row)
                            current.north = false;
                        else
                            child.north = false;

                    child.visited = true;
                    // Current is pushed before the child, so the child pops next (depth first) and
                    // current is revisited later for its remaining neighbours.
                    s.Push(current);
                    s.Push(child);
                }
            }

        }

        /// <summary>
        /// Recursive form: marks the cell visited, carves to a random unvisited neighbour and
        /// recurses into it; recursion depth can grow with the number of cells.
        /// </summary>
        void GenMazeRec(int row, int col)
        {
            Cell current = cells[row, col];
            current.visited = true;

            List<Cell> nn = GetUnvisitedNns(current);

            while (nn.Count != 0)
            {
                int index = r.Next(nn.Count);
                Cell child = nn[index];

                if (child.row == current.row)
                    if (child.col < current.col)
                        current.west = false;
                    else
                        child.west = false;
                else if (child.col == current.col)
                    if (child.row < current.row)
                        current.north = false;
                    else
                        child.north = false;

                GenMazeRec(child.row, child.col);
                // Re-queried after each return because the recursive call visits cells; a stale
                // list could carve into an already visited cell and make a loop.
                nn = GetUnvisitedNns(current);
            }

        }

        /// <summary>
        /// Every cell starts with both walls standing and unvisited.
        /// </summary>
        private void InitGrid(int rows, int cols)
        {
            cells = new Cell[rows, cols];
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                {
                    cells[i, j] = new Cell(i, j);
                }
            }
        }

        /// <summary>
        /// Returns the in-bounds, unvisited neighbours in the order up, down, right, left; the list
        /// is empty once all are visited or the grid is 1x1.
        /// </summary>
        private List<Cell> GetUnvisitedNns(Cell c)
        {
            var topRow = c.row - 1;
            var bottomRow = c.row + 1;
            var rightCol = c.col + 1;
            var leftCol = c.col - 1;
            List<Cell> nn = new List<Cell>();
            
            
            if (topRow >= 0 && !cells[topRow, c.col].visited) nn.Add(cells[topRow, c.col]);
            if (bottomRow < cells.GetLength(0) && !cells[bottomRow, c.col].visited) nn.Add(cells[bottomRow, c.col]);
            if (rightCol < cells.GetLength(1) && !cells[c.row, rightCol].visited) nn.Add(cells[c.row, rightCol]);
            if (leftCol >= 0 && !cells[c.row, leftCol].visited) nn.Add(cells[c.row, leftCol]);
            
            return nn;
        }


    }
}
