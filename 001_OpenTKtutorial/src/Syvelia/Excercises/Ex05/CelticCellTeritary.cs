/*
 * One cell of a Celtic knot drawn with GDI+. DrawCell moves to the cell's square and picks a
 * diagonal from the parity of row and column. It bends each end toward an edge midpoint where a
 * wall blocks it, counting its own north and west walls, its neighbours' west and north walls, and
 * the grid edge. It then draws a thick white band through the centre with round dots and overlays
 * black wall lines. Neighbours are looked up in the shared array, and a missing one counts as a
 * wall.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Numerics;
using System.Data.Common;

namespace Syvelia.Excercises.Ex05
{
    internal class CelticCellTeritary
    {
        int row;
        int col;
        public bool wallN;
        public bool wallW;
        int size;

        /// <summary>
        /// Cells start without walls; the caller sets them before drawing.
        /// </summary>
        public CelticCellTeritary(int row, int col, int cellsize)
        {
            this.row = row;
            this.col = col;

            wallN = false;
            wallW = false;

            size = cellsize;
        }


        public void DrawCell(Graphics g, CelticCellTeritary[,] cells)
        {
            // Saved and restored at the end, so the next cell starts from the caller's transform.
            Matrix m = g.Transform;
            g.TranslateTransform(col * size, row * size);

            Point center = new Point(size / 2, size / 2);

            //winding order
            bool windingOrder = true;
            bool Stop1 = false;
            bool Stop2 = false;
            Point p1 = new Point();
            Point p2 = new Point();
            // Cells whose row and column parities differ use the other diagonal: true runs from
            // (0,size) to (size,0), false from (0,0) to (size,size). For example, cell (0,1) gets
            // false.
            if ((row % 2 == 1) && (col % 2 == 0) || (row % 2 == 0) && (col % 2 != 0))
                windingOrder = false;

            CelticCellTeritary? right;
            CelticCellTeritary? bottom;
            // Indexing past the last column or row throws; the catch turns that into null, meaning
            // the grid edge.
            try
            {
                right = cells[row, col + 1];
            }
            catch (Exception)
            {
                right = null;
            } 
            try
            {
                bottom = cells[row + 1, col];
            }
            catch (Exception)
            {
                bottom = null;
            }
            
            //set points
            if (windingOrder)
            {
                p1 = new Point(0, size);
                p2 = new Point(size, 0);

                // A wall pulls the end from the corner to the midpoint of the adjacent edge: with
                // size 40, a west wall moves (0,40) to (20,40).
                if (this.wallW)
                    p1 = new Point(p1.X + size/2, p1.Y);

                if (this.wallN)
                    p2 = new Point(p2.X, p2.Y + size/2);

                if(right == null || right.wallW)
                    p2 = new Point(p2.X - size/2, p2.Y);

                if(bottom == null || bottom.wallN)    
                    p1 = new Point(p1.X, p1.Y - size/2);
            }
            else
            {
                p1 = new Point(0, 0);
                p2 = new Point(size, size);

                if (this.wallW)
                    p1 = new Point(p1.X + size / 2, p1.Y);

                // In this diagonal both of the cell's own walls move p1, so with both set p1 ends
                // at (20,20), the centre.
                if (this.wallN)
                    p1 = new Point(p1.X, p1.Y + size / 2);

                if (right == null || right.wallW)
                    p2 = new Point(p2.X - size / 2, p2.Y);


                if (bottom == null || bottom.wallN)
                    p2 = new Point(p2.X, p2.Y - size / 2);
            }

            // On even rows, a p2 still on a right-hand corner is pulled 60% toward the centre. For
            // example, p2 (40,0) with centre (20,20) gives a direction of (20,-20) and a new p2 of
            // (28,12). Odd rows do the same to p1 on a left-hand corner.
            float startLen = 0.6f;
            
            using Pen pen = new Pen(Color.White, 15);
            

            if (row %2 == 0)
            {
                Vector2 direction = new Vector2(p2.X - center.X, p2.Y - center.Y);
                if ((p2.X == size && p2.Y == 0) || (p2.X == size && p2.Y == size))
                {
                    p2 = new Point(p2.X - (int)(direction.X * startLen), p2.Y - (int)(direction.Y * startLen));
                    // Suppresses the end dot so the shortened band ends square.
                    Stop2 = true;
                }
            }
            else
            {
                Vector2 direction = new Vector2(center.X - p1.X, center.Y - p1.Y);              
                if ((p1.X == 0 && p1.Y == size) || (p1.X == 0 && p1.Y ==0)){
                    p1 = new Point(p1.X + (int)(direction.X  * startLen), p1.Y + (int)(direction.Y * startLen));
                    Stop1 = true;                    
                }
            }            
            
            // 14-pixel dots round the ends of the 15-wide band.
            if(!Stop1)
                g.FillEllipse(Brushes.White, p1.X - 7, p1.Y - 7 , 14 , 14);

            if (!Stop2)
                g.FillEllipse(Brushes.White, p2.X - 7, p2.Y - 7, 14, 14);
  
            g.FillEllipse(Brushes.White, center.X-7, center.Y-7, 14, 14);

            g.DrawLine(pen, p1, center);
            g.DrawLine(pen, center, p2);
            
            // Walls are drawn after the band so they sit on top; the right and bottom borders are
            // drawn only where there is no neighbour.
            if (wallN) g.DrawLine(Pens.Black, 0, 0, size, 0);
            if(wallW) g.DrawLine(Pens.Black, 0, 0, 0, size);
            if (right == null) g.DrawLine(Pens.Black, size, 0, size, size);
            if (bottom == null) g.DrawLine(Pens.Black, 0, size, size, size);

            g.Transform = m;
        }
    }
}
