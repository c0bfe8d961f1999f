/*
 * Draws white triangle outlines radiating from the bitmap centre in 8 copies, each rotated 45
 * degrees. Each copy starts from a thin triangle with its apex at the origin.
 * DrawReflectedTriangles draws that triangle's mirror across its base plus two flanking triangles,
 * and returns the flanking pair so they can seed the next ring. TileSpiral repeats the same
 * pattern but moves the origin after the fourth copy. Both methods restore the saved transform at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Numerics;

namespace Syvelia.Excercises.Ex04
{
    internal class TriangleTiling : Tiling
    {
        public TriangleTiling(Bitmap b) : base(b){}

        public override void Tile()
        {
            ClearImage();

            using Matrix matrix = g.Transform.Clone();
            g.TranslateTransform(width/2, height/2);

            int ngonCount = 8;
            double angle = 360d / ngonCount;


            double tHeight = 40;
            // With 45 degrees and a height of 40: tLen = cos 22.5° × 40 ≈ 36.96 and tSide ≈ 15.31,
            // so the first triangle is (0,0), (36,-15), (36,15) after truncation.
            double tLen = Math.Cos(angle / 2 * Math.PI / 180d) * tHeight;
            double tSide = Math.Sin(angle / 2 * Math.PI / 180d) * tHeight;

            using Pen pen = new Pen(Color.White, 2);

            for (int i = 0; i < ngonCount; i++)
            {
                Point center = new Point(0, 0);
                Point leftPoint = new Point((int)(center.X + tLen), (int)(center.Y - tSide));
                Point rightPoint = new Point((int)(center.X + tLen), (int)(center.Y + tSide));
                Point[] ngon = { center, leftPoint, rightPoint };

                g.DrawPolygon(pen, ngon);

                // Each result is [top, bottom]: list2 continues from the top triangle, and list3
                // from the bottom one with only its bottom neighbour drawn.
                List<Point[]> list1 = DrawReflectedTriangles(ngon, angle, tHeight, tLen);
                List<Point[]> list2 = DrawReflectedTriangles(list1[0], angle, tHeight, tLen);
                List<Point[]> list3 = DrawReflectedTriangles(list1[1], angle, tHeight, tLen, true);

                DrawReflectedTriangles(list2[0], angle, tHeight, tLen);
                DrawReflectedTriangles(list2[1], angle, tHeight, tLen, true);

                DrawReflectedTriangles(list3[1], angle, tHeight, tLen, true);

                // RotateTransform takes degrees; eight rotations of 45 complete the circle.
                g.RotateTransform((int)angle);
            }
            g.Transform = matrix;
        }


        /// <summary>
        /// Always draws the mirrored triangle and the bottom one, and draws the top one only when
        /// bottomOnly is false; both flanking triangles are returned either way.
        /// </summary>
        private List<Point[]> DrawReflectedTriangles(Point[] pts, double angle, double tHeight, double tLen, bool bottomOnly = false)
        {
            using Pen pen = new Pen(Color.White, 2);

            //bigger triangle
            Point[] reflectedTrinagle = GetReflectedTriangle(pts, tLen);
                    
            //reflecting triangles
            Point[] topTriangle = GetTopTriangle(pts, tHeight, angle);
            Point[] bottomTriangle = GetBottomTriangle(pts, tHeight, angle);

            g.DrawPolygon(pen, reflectedTrinagle);


            g.DrawPolygon(pen, bottomTriangle);
            

            if (!bottomOnly)
            {
                g.DrawPolygon(pen, topTriangle);
            }
            return new List<Point[]> { topTriangle, bottomTriangle };
        }

        private Point[] GetBottomTriangle(Point[] pts, double tHeight, double angle)
        {
            // Twice the triangle height: X ≈ 73.9 and Y ≈ 30.6 at 45 degrees, so from the first
            // triangle p1 = (73,0) and p2 = (73,30).
            double Xside = 2 * tHeight;
            double X = Math.Cos(angle / 2 * Math.PI / 180d) * (Xside);
            double Y = Math.Sin(angle / 2 * Math.PI / 180d) * (Xside);
            Point p1 = new Point((int)(pts[0].X + X), pts[0].Y);
            Point p2 = new Point((int)(pts[0].X + X), (int)(pts[0].Y + Y));

            Point[] other = new Point[] { pts[2], p1, p2 };

            return other;
        }

        private Point[] GetTopTriangle(Point[] pts, double tHeight, double angle)
        {
            double Xside = 2 * tHeight;
            double X = Math.Cos(angle / 2 * Math.PI / 180d) * Xside;
            double Y = Math.Sin(angle / 2 * Math.PI / 180d) * Xside;

            Point p1 = new Point((int)(pts[0].X + X), pts[0].Y);
            Point p2 = new Point((int)(pts[0].X + X), (int)(pts[0].Y - Y));

            // Mirror image of the bottom triangle above the x-axis, anchored on pts[1] instead of
            // pts[2].
            Point[] top = new Point[] { pts[1], p2, p1 };

            return top;
        }
        private Point[] GetReflectedTriangle(Point[] pts, double tLen)
        {
            // Moving the apex 2*tLen along x mirrors it across the shared base pts[1]–pts[2], e.g.
            // from 0 to 73.
            Point p = new Point((int)(pts[0].X + (2 * tLen)), pts[0].Y);
            Point[] reflectedTrinagle = new Point[] { p, pts[1], pts[2] };
            return reflectedTrinagle;
        }

        public void TileSpiral()
        {
            ClearImage();
            using Matrix matrix = g.Transform.Clone();
            g.TranslateTransform(width / 2, height / 2);

            int ngonCount = 8;
            double angle = 360d / ngonCount;


            double tHeight = 40;
            double tLen = Math.Cos(angle / 2 * Math.PI / 180d) * tHeight;
            double tSide = Math.Sin(angle / 2 * Math.PI / 180d) * tHeight;

            using Pen pen = new Pen(Color.White, 2);

            for (int i = 0; i < ngonCount; i++)
            {
                Point center = new Point(0, 0);
                Point leftPoint = new Point((int)(center.X + tLen), (int)(center.Y - tSide));
                Point rightPoint = new Point((int)(center.X + tLen), (int)(center.Y + tSide));
                Point[] ngon = { center, leftPoint, rightPoint };

                g.DrawPolygon(pen, ngon);

                List<Point[]> list1 = DrawReflectedTriangles(ngon, angle, tHeight, tLen);
                List<Point[]> list2 = DrawReflectedTriangles(list1[0], angle, tHeight, tLen);
                List<Point[]> list3 = DrawReflectedTriangles(list1[1], angle, tHeight, tLen, true);

                DrawReflectedTriangles(list2[0], angle, tHeight, tLen);
                DrawReflectedTriangles(list2[1], angle, tHeight, tLen, true);

                DrawReflectedTriangles(list3[1], angle, tHeight, tLen, true);

                g.RotateTransform((int)angle);

                // After the fourth rotation, the translation is applied in rotated coordinates by
                // (36, -15), so the last four copies circle a shifted origin.
                if(i == 3) g.TranslateTransform(rightPoint.X, -rightPoint.Y);
            }
            g.Transform = matrix;
        }
    }
}
