/*
 * Covers the bitmap with rows of dark red, black-outlined 12-gons on a yellow-green background.
 * The translation is reset to the saved matrix at the start of each row; within a row, each
 * polygon shifts right by twice the apothem, so neighbours share an edge. Rows overlap by one edge
 * height and alternate their starting offset. The original transform is restored at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syvelia.Excercises.Ex04
{
    internal class NGonTiling : Tiling
    {
        public NGonTiling(Bitmap b) : base(b) { }

        public override void Tile()
        {
            ClearImage();

            using Matrix matrix = g.Transform.Clone();
            g.Clear(Color.GreenYellow);

            int ngonCount = 12;
            int ngonSize = 120;

            // 360 / 12 / 2 gives 15 degrees, half the angle between vertices.
            double angle = 360d / ngonCount / 2d;

            // Apothem of a 12-gon of radius 60: cos 15° times 60 is about 57.96, truncated to 57,
            // so polygons sit 114 apart.
            int halfside = (int)(Math.Cos(angle * Math.PI / 180d)  * ngonSize/ 2d);

            Point[] ngon = CreateNgon(0, 0, ngonCount, ngonSize / 2);

            // Vertices 9 and 10 lie at 285° and 315°, giving Y values of -57 and -42, so the
            // overlap is 15 and rows step 114 - 15 = 99.
            int cellheight = Math.Abs(ngon[9].Y - ngon[10].Y);

            using Brush brush = new SolidBrush(Color.DarkRed);
            using Pen pen = new Pen(Color.Black, 2);

            int iy = 0;
            int counter = 1;
            using Matrix mat = g.Transform.Clone();
            while (iy < height + halfside)
            {

                int ix = halfside;
                // counter starts at 1, so odd rows start at halfside and even rows at 0,
                // staggering the rows.
                if (counter % 2 == 0)
                    ix = 0;
                g.Transform = mat;
                g.TranslateTransform(ix, iy);
                while (ix < width + halfside)
                {
                    g.FillPolygon(brush, ngon);
                    g.DrawPolygon(pen, ngon);

                    ix += 2 * halfside;
                    g.TranslateTransform(2 * halfside, 0);
                }

                iy += 2 * halfside - cellheight;
                counter++;
            }
            g.Transform = matrix;
        }
        /// <summary>
        /// Places n vertices at radius r around (x, y), rotated half a step. 360 / n and i*360/n
        /// use integer division, and coordinates are truncated to int.
        /// </summary>
        private Point[] CreateNgon(int x, int y, int n, int r)
        {
            Point[] points = new Point[n];
            double angle = (360 / n) * Math.PI / 180;

            for (int i = 0; i < n; i++)
            {
                points[i] = new Point(
                    (int)(x + r * (float)Math.Cos((((i * 360) / n) * Math.PI / 180) + (angle / 2))),
                    (int)(y + r * (float)Math.Sin((((i * 360) / n) * Math.PI / 180) + (angle / 2)))
                );
            }

            return points;
        }
    }
}
