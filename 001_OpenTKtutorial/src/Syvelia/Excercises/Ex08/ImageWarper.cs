/*
 * Warps a bitmap interactively by dragging control points of a grid. The constructor keeps an
 * original and a working copy of the canvas, builds an (N+1)x(N+1) point grid with zero shifts,
 * and draws it. MouseClicked selects an inner point within 5 pixels and MouseMove drags it, adding
 * the movement to controlShift. Redraw then interpolates the shifts over the four cells around the
 * point, resamples those pixels from the original, paints them onto the canvas, and redraws the
 * grid. Calls are expected in the order clicked, move, up.
 */
using OpenTK.Mathematics;
using System.Drawing;

namespace Syvelia.Excercises.Ex08
{
    internal class ImageWarper
    {
        //temelj za transformacije
        private Bitmap original;
        /// <summary>
        /// Working copy that receives resampled pixels; pixels outside the region being redrawn
        /// keep their earlier values, so past warps stay visible.
        /// </summary>
        private Bitmap changed;

        /// <summary>
        /// Indexed [column, row]; point (i, j) starts at (i*cellWidth, j*cellHeight).
        /// </summary>
        private Point[,] grid;
        private Point[,] controlShift; //odmik za točke v mreži
        private Point[,] pixelShift; //odmik za posamezen piksel - izračuna se tako da se bilinearno interpolira

        /// <summary>
        /// Pick radius in pixels, compared as a squared distance.
        /// </summary>
        private const float MAX_DISTANCE = 5;

        /// <summary>
        /// Last mouse position during a drag; each move's delta is measured from it.
        /// </summary>
        private Point startPoint;
        /// <summary>
        /// Grid indices of the dragged point, not pixels.
        /// </summary>
        private Point selectedPoint;

        private bool leftClicked;
        private bool isSelected;

        /// <summary>
        /// Integer division, e.g. width 805 gives 80; pixels beyond the last grid line are never
        /// warped.
        /// </summary>
        private int cellWidth = 0;
        private int cellHeight = 0;

        private Bitmap canvas;
        private Graphics g;

        private int NUMBER_OF_CELLS = 10;

        public ImageWarper(Bitmap canvas)
        {
            this.canvas = canvas;
            g = Graphics.FromImage(canvas);
            
            // original is the source every resample reads from.
            original = (Bitmap)canvas.Clone();
            changed = (Bitmap)canvas.Clone();
            SetDefaultGrid();
        }

        private void SetDefaultGrid()
        {
            grid = InitGrid();
            controlShift = InitDifferences();
            pixelShift = new Point[original.Width, original.Height];
            DrawGrid();
        }

        private Point[,] InitGrid()
        {
            cellWidth = original.Width / NUMBER_OF_CELLS;
            cellHeight = original.Height / NUMBER_OF_CELLS;

            Point[,] g = new Point[NUMBER_OF_CELLS+1, NUMBER_OF_CELLS+1];

            for (int i = 0; i < NUMBER_OF_CELLS+1 ; i++)
                for (int j = 0; j < NUMBER_OF_CELLS+1 ; j++)
                    g[i, j] = new Point(i * cellWidth, j * cellHeight);

            return g;
        }

        private Point[,] InitDifferences()
        {
            Point[,] g = new Point[NUMBER_OF_CELLS+1, NUMBER_OF_CELLS+1];

            for (int i = 0; i < NUMBER_OF_CELLS+1; i++)
                for (int j = 0; j < NUMBER_OF_CELLS+1; j++)
                    g[i, j] = new Point(0, 0);

            return g;
        }

        //bilinearma interpolacija
        private void Redraw()
        {
            // The offsets must be computed before OffsetFilter reads them.
            CalcOffsets();
            OffsetFilter(changed, pixelShift);
            g.DrawImage(changed, new Rectangle(0, 0, original.Width, original.Height));

            DrawGrid();
        }

        /// <summary>
        /// Draws dots and lines for points 1 to N-1 only. The first loop covers 1 to N-2 with lines
        /// toward i+1 and j+1, and the second adds column and row N-1; the outer ring is left
        /// undrawn.
        /// </summary>
        private void DrawGrid()
        {
            //izris mreže
            for (int i = 1; i < (NUMBER_OF_CELLS - 1); i++)
            {
                for (int j = 1; j < (NUMBER_OF_CELLS - 1); j++)
                {
                    g.FillEllipse(Brushes.White, new Rectangle(grid[i, j].X - 5, grid[i, j].Y - 5, 10, 10));
                    g.DrawLine(Pens.White, grid[i, j].X, grid[i, j].Y, grid[i, j + 1].X, grid[i, j + 1].Y);
                    g.DrawLine(Pens.White, grid[i, j].X, grid[i, j].Y, grid[i + 1, j].X, grid[i + 1, j].Y);
                }
            }
            //zunanji vertikalen rob
            g.FillEllipse(Brushes.White, new Rectangle(grid[NUMBER_OF_CELLS - 1, NUMBER_OF_CELLS - 1].X - 5, grid[NUMBER_OF_CELLS - 1, NUMBER_OF_CELLS - 1].Y - 5, 10, 10));
            for (int i = 1; i < NUMBER_OF_CELLS - 1; i++)
            {
                //zunanji horizontalen rob
                g.FillEllipse(Brushes.White, new Rectangle(grid[NUMBER_OF_CELLS - 1, i].X - 5, grid[NUMBER_OF_CELLS - 1, i].Y - 5, 10, 10));
                g.FillEllipse(Brushes.White, new Rectangle(grid[i, NUMBER_OF_CELLS-1].X - 5, grid[i, NUMBER_OF_CELLS - 1].Y - 5, 10, 10));

                g.DrawLine(Pens.White, grid[NUMBER_OF_CELLS - 1, i].X, grid[NUMBER_OF_CELLS - 1, i].Y, grid[NUMBER_OF_CELLS - 1, i + 1].X, grid[NUMBER_OF_CELLS - 1, i + 1].Y);
                g.DrawLine(Pens.White, grid[i, NUMBER_OF_CELLS - 1].X, grid[i, NUMBER_OF_CELLS - 1].Y, grid[i + 1, NUMBER_OF_CELLS - 1].X, grid[i + 1, NUMBER_OF_CELLS - 1].Y);
            }
        }

        /// <summary>
        /// Covers the four cells around the selected point. For each pixel it takes its fractional
        /// position (px, py) in the cell and blends the four corner shifts bilinearly; for example,
        /// with only the top-left corner shifted by (10,0), a pixel halfway across the top edge
        /// gets U = 10 × 0.5 = 5. Selection is limited to indices 1 to N-1, so i-1 and j+1 stay in
        /// range.
        /// </summary>
        private void CalcOffsets()
        {
            int x = selectedPoint.X;
            int y = selectedPoint.Y;
            
            double pw = 1.0 / cellWidth;
            double ph = 1.0 / cellHeight;

            for (int i = (x - 1); i <= x; i++)
            {
                for (int j = (y - 1); j <= y; j++)
                {
                    for (int h = 0; h < cellWidth; h++)
                    {
                        for (int k = 0; k < cellHeight; k++)
                        {
                            double px = h * pw;
                            double py = k * ph;

                            double U =
                                controlShift[i, j].X * (1 - px) * (1 - py) +
                                controlShift[i, j + 1].X * (1 - px) * py +
                                controlShift[i + 1, j].X * px * (1 - py) +
                                controlShift[i + 1, j + 1].X * px * py;

                            double V = controlShift[i, j].Y * (1 - px) * (1 - py) +
                                controlShift[i, j + 1].Y * (1 - px) * py +
                                controlShift[i + 1, j].Y * px * (1 - py) +
                                controlShift[i + 1, j + 1].Y * px * py;

                            // Negated so each pixel samples the original at its position minus the
                            // shift (backward mapping); the int cast truncates toward zero.
                            pixelShift[i * cellWidth + h, j * cellHeight + k].X = -(int)U;
                            pixelShift[i * cellWidth + h, j * cellHeight + k].Y = -(int)V;
                        }
                    }
                }
            }
        }

        public void OffsetFilter(Bitmap b, Point[,] offset)
        {
            int pixelU, pixelV;
            // The same two-cell span on each side that CalcOffsets filled: for a selected x of 3
            // and cellWidth 80, pixels 160 to 319.
            for (int i = (cellWidth * selectedPoint.X - cellWidth); i < (cellWidth * selectedPoint.X + cellWidth); i++)
            {
                for (int j = cellHeight * selectedPoint.Y - cellHeight; j < (cellHeight * selectedPoint.Y + cellHeight); j++)
                {
                    pixelU = offset[i, j].X;
                    pixelV = offset[i, j].Y;
                    // Pixels whose source falls outside the bitmap keep their previous colour.
                    if ((j + pixelV) >= 0 && (j + pixelV) < b.Height && i + pixelU >= 0 && i + pixelU < b.Width)
                        {
                        Color color = original.GetPixel(i + pixelU, j + pixelV);
                        b.SetPixel(i, j, color);
                    }
                }
            }
        }

        public void MouseClicked(Point newLoc)
        {
            startPoint = newLoc;

            leftClicked = true;

            float dx, dy;
            // Scans inner points and selects the first one within range. The break leaves only the
            // inner loop, and the !isSelected condition stops the outer one. If a selection is
            // still active without MouseUp, nothing is scanned and the old point stays selected.
            for (int i = 1; (i < NUMBER_OF_CELLS)&&(!isSelected); i++)
            {
                for (int j = 1; j < NUMBER_OF_CELLS; j++)
                {
                     dx = startPoint.X - grid[i, j].X;
                     dy = startPoint.Y - grid[i, j].Y;
                    if ((dx * dx + dy * dy) < MAX_DISTANCE * MAX_DISTANCE)
                    {
                        isSelected = true;
                        selectedPoint = new Point(i, j);
                        startPoint = newLoc;
                        break;
                    }
                }
            }

        }

        public Bitmap MouseMove(Point newLoc)
        {
            if (leftClicked && isSelected)
            {
                // The grid point follows the cursor, so the drawn grid matches the drag.
                grid[selectedPoint.X, selectedPoint.Y] = newLoc;

                // Adding each delta makes controlShift the total displacement since the grid was
                // built.
                controlShift[selectedPoint.X, selectedPoint.Y].X += newLoc.X - startPoint.X;
                controlShift[selectedPoint.X, selectedPoint.Y].Y += newLoc.Y - startPoint.Y;

                startPoint = newLoc;

                Redraw();
            }
            // Returns the canvas even when no drag is active.
            return canvas;
        }

        public void MouseUp()
        {
            leftClicked = false;
            // Clearing isSelected lets the next click choose a point.
            isSelected = false;

        }
    }
}
