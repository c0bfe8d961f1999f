using System.Drawing;
using EvleDor.Excercises;
using OpenTK.Mathematics;
using Syvelia.Excercises.Ex08;
using Xunit;

namespace OpenTKtutorial.Tests
{
    public class Excercise08Tests
    {
        [Fact]
        public void ShowsTheImageWithItsGridAndWarpsItWhenAGridPointIsDragged()
        {
            using var game = new TestGame(8);
            game.Frame();
            Assert.Equal((0x5a, 0x7f, 0xa8), game.Pixel(420, 320), new Near());
            Assert.Equal((255, 255, 255), game.Pixel(400, 300));

            var ex = game.Excercise<Excercise08>();
            ex.MouseClicked(new Vector2(400, 300));
            ex.MouseMove(new Vector2(440, 330));
            ex.MouseUp();
            game.Frame();

            Assert.Equal((255, 255, 255), game.Pixel(440, 330));
            Assert.NotEqual((255, 255, 255), game.Pixel(400, 300));
        }

        [Fact]
        public void ResizingKeepsTheMouseOnTheSameGridPoint()
        {
            using var game = new TestGame(8);
            var ex = game.Excercise<Excercise08>();
            ex.ChangeSize(400, 300);

            // Half the window is half the image: (200, 150) is the grid point at (400, 300).
            ex.MouseClicked(new Vector2(200, 150));
            ex.MouseMove(new Vector2(220, 165));

            Assert.Equal(400, ex.width);
            var canvas = (Bitmap)typeof(Excercise08).GetField("bitmap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.GetValue(ex)!;
            Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(440, 330).ToArgb());
        }

        /// <summary>An image whose red and green channels are each pixel's x and y; its grid cells are 20 pixels.</summary>
        private static Bitmap Coordinates()
        {
            var b = new Bitmap(200, 200);
            for (int x = 0; x < 200; x++)
                for (int y = 0; y < 200; y++)
                    b.SetPixel(x, y, Color.FromArgb(x, y, 0));
            return b;
        }

        [Fact]
        public void ADragShiftsPixelsByTheBilinearShareOfTheMovedPoint()
        {
            var warper = new ImageWarper(Coordinates());
            warper.MouseClicked(new Point(100, 100));
            Bitmap warped = warper.MouseMove(new Point(108, 106));

            // At the moved point's rest place the whole shift (8, 6) applies, sampled from the
            // opposite side.
            Assert.Equal(Color.FromArgb(92, 94, 0).ToArgb(), warped.GetPixel(100, 100).ToArgb());
            // Halfway into the neighbouring cell a quarter applies: (2, 1.5), truncated to (2, 1).
            Assert.Equal(Color.FromArgb(88, 89, 0).ToArgb(), warped.GetPixel(90, 90).ToArgb());
            // Beyond the four cells around the point nothing moves.
            Assert.Equal(Color.FromArgb(50, 50, 0).ToArgb(), warped.GetPixel(50, 50).ToArgb());
        }

        [Fact]
        public void OnlyAPressWithinFivePixelsOfAGridPointStartsADragAndReleaseEndsIt()
        {
            var warper = new ImageWarper(Coordinates());
            warper.MouseClicked(new Point(107, 100));
            Assert.Equal(Color.FromArgb(90, 90, 0).ToArgb(), warper.MouseMove(new Point(115, 110)).GetPixel(90, 90).ToArgb());

            warper.MouseClicked(new Point(103, 102));
            warper.MouseUp();
            Assert.Equal(Color.FromArgb(90, 90, 0).ToArgb(), warper.MouseMove(new Point(115, 110)).GetPixel(90, 90).ToArgb());
        }
    }

    /// <summary>Colours equal within the rounding of a JPEG and a texture.</summary>
    internal sealed class Near : IEqualityComparer<(int R, int G, int B)>
    {
        public bool Equals((int R, int G, int B) a, (int R, int G, int B) b) =>
            Math.Abs(a.R - b.R) <= 3 && Math.Abs(a.G - b.G) <= 3 && Math.Abs(a.B - b.B) <= 3;

        public int GetHashCode((int R, int G, int B) c) => 0;
    }
}
