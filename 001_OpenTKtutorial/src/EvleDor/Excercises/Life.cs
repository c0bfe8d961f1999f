/*
 * Implements Conway's Game of Life on a grid of LifeCell objects whose edges wrap around.
 * GenerateRandLife must run first, because it sizes the grid and seeds it, and both NextStep and
 * the neighbour count read that grid. NextStep builds every cell of the next generation from the
 * old array and swaps it in only at the end.
 */
namespace EvleDor.Excercises
{
    internal class LifeCell
    {
        
        public int row;
        public int col;
        public bool alive;

        public LifeCell( int row, int col)
        {
            this.row = row;            
            this.col = col;
        }
    }

    internal class GameOfLife
    {
        public LifeCell[,] cells;
        int rows;
        int columns;

        /// <summary>
        /// Needs at least 3 rows and 3 columns, since the seeded cells reach index 2; every other
        /// cell starts dead.
        /// </summary>
        internal void GenerateRandLife(int rows, int columns)
        {
            this.rows = rows;
            this.columns = columns;
            cells = new LifeCell[rows, columns];
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                {
                    cells[i, j] = new(i, j);

                }
            }

            // These five cells form a glider, which moves one cell diagonally every four steps.
            cells[0, 1].alive = true;
            cells[1, 2].alive = true;
            cells[2, 0].alive = true;
            cells[2, 1].alive = true;
            cells[2, 2].alive = true;
        }

        internal void NextStep()
        {
            // Writing into a fresh array keeps the counts for later cells from seeing births and
            // deaths already made in this step.
            LifeCell[,] newLives = new LifeCell[rows, columns];
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++) {
                    LifeCell c = cells[i, j];
                    newLives[i, j] = new(i, j);
                    int liveds = GetNumAliveNns(cells[i, j]);
                    // A live cell survives on 2 or 3 live neighbours, and a dead cell is born on
                    // exactly 3. Any other case stays dead, which is the default of a new
                    // LifeCell.
                    if (c.alive && (liveds == 2 || liveds == 3))
                        newLives[i, j].alive = true;
                    
                    if (!c.alive && liveds == 3)
                        newLives[i, j].alive = true;
                }
            }
            cells = newLives;
        }

        private int GetNumAliveNns( LifeCell c)
        {
            int rows = cells.GetLength(0);
            int cols = cells.GetLength(1);
            
            // Edges wrap. On a 5 by 5 grid, cell (0,0) gets topRow 4 and leftCol 4 from the fixes
            // below, and cell (4,4) gets bottomRow 0 and rightCol 0 from the modulo.
            int topRow = c.row - 1;
            int bottomRow = (c.row+1) % rows;
            int rightCol = (c.col+1) % cols;
            int leftCol = c.col - 1;
            if (topRow < 0) topRow = rows - 1;
            if (leftCol < 0) leftCol = cols - 1;

            int sumLives = 0;

            if (topRow >= 0)
            {
               
                if (cells[topRow, c.col].alive)
                    sumLives++;
                if (rightCol < cells.GetLength(1) && cells[topRow, rightCol].alive)
                    sumLives++;
                if (leftCol >= 0 && cells[topRow, leftCol].alive)
                    sumLives++;
            }


            if (bottomRow < cells.GetLength(0))
            {
               
                if (cells[bottomRow, c.col].alive)
                    sumLives++;
                if (rightCol < cells.GetLength(1) && cells[bottomRow, rightCol].alive)
                    sumLives++;
                if (leftCol >= 0 && cells[bottomRow, leftCol].alive)
                    sumLives++;
            }
            if (rightCol < cells.GetLength(1) && cells[c.row, rightCol].alive)
                sumLives++;
            if (leftCol >= 0 && cells[c.row, leftCol].alive)
                sumLives++;
            return sumLives;
        }
    }
}
