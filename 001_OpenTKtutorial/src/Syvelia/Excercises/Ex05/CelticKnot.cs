/*
 * Builds an 8x10 grid of 40-pixel knot cells, with walls along the top row, the left column and at
 * fixed inner positions, then draws every cell into the bitmap. All walls are set before any
 * drawing because each cell reads its neighbours' walls.
 */
using Syvelia.Excercises.Ex04;
using System.Drawing;

namespace Syvelia.Excercises.Ex05
{
    internal class CelticKnot : Tiling
    {
        public CelticKnot(Bitmap b) : base(b) { }

        public override void Tile()
        {
            ClearImage();

            int rows = 4;
            int cols = 5;

            int cellsize = 40;

            // rows*2 by cols*2 gives 8x10 cells, which cover 400x320 pixels.
            CelticCellTeritary[,] cells = new CelticCellTeritary[rows * 2, cols * 2];//for four
            for (int i = 0; i < rows*2; i++)
            {
                for (int j = 0; j < cols*2; j++)
                {
                    cells[i,j] = new CelticCellTeritary(i, j, cellsize);
                    // Only the top and left borders are set here; the right and bottom ones come
                    // from missing neighbours in DrawCell.
                    if (j == 0) cells[i, j].wallW = true;
                    if (i == 0) cells[i, j].wallN = true;
                }
            }

            cells[1, 1].wallW = true;
            cells[1, 1].wallN = true;

            cells[1, 2].wallN = true;
            cells[2, 1].wallW = true;

            cells[1, 7].wallN = true;
            cells[1, 8].wallN = true;
            cells[1, 9].wallW = true;
            cells[2, 9].wallW = true;

            cells[5, 1].wallW = true;
            cells[6, 1].wallW = true;
            cells[7, 1].wallN = true;
            cells[7, 2].wallN = true;

            cells[7, 7].wallN = true;
            cells[7, 8].wallN = true;
            cells[6, 9].wallW = true;
            cells[5, 9].wallW = true;


            cells[4, 2].wallN = true;
            cells[4, 3].wallN = true;

            cells[4, 6].wallN = true;
            cells[4, 7].wallN = true;

            cells[3, 5].wallW = true;
            cells[4, 5].wallW = true;

            // Second pass; drawing starts only once every wall is in place.
            for (int i = 0; i < rows * 2; i++)
            {
                for (int j = 0; j < cols * 2; j++)
                {
                    cells[i, j].DrawCell(g, cells);
                }
            }

        }
    }
}
