/*
 * Grid cell for the maze, holding its position, whether its north and west walls stand, and
 * whether generation has reached it.
 */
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
}
