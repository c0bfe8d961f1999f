/*
 * Base class for tilings drawn into a bitmap: the constructor wraps the bitmap in a Graphics and
 * caches its size, subclasses implement Tile, and ClearImage paints it dark gray.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syvelia.Excercises.Ex04
{
    internal abstract class Tiling
    {
        internal Graphics g; 
        internal int width;
        internal int height; 

        public abstract void Tile();

        public Tiling(Bitmap b)
        {
            g = Graphics.FromImage(b);
            width = b.Width;
            height = b.Height;
        }

        internal void ClearImage()
        {
            g.Clear(Color.FromArgb(56, 56, 56));
        }
    }
}
