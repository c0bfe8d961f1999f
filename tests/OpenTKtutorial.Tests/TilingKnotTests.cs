/*
 * Runs exercises 4 and 5 in a real window through TestGame, advancing one frame and reading back
 * pixels, and draws the tilings and knot cells straight onto Bitmaps to check their colours. The
 * window tests drive the exercise through its own methods between frames. The bitmap tests work on
 * transparent images, so anything drawn differs from untouched pixels.
 */
using System.Drawing;
using EvleDor.Excercises;
using Syvelia.Excercises.Ex04;
using Syvelia.Excercises.Ex05;
using Xunit;

namespace OpenTKtutorial.Tests
{
    public class TilingKnotTests
    {
        /// <summary>
        /// Clear is the colour expected wherever nothing is drawn.
        /// </summary>
        private static readonly (int, int, int) DarkRed = (139, 0, 0), Clear = (56, 56, 56), White = (255, 255, 255);

        [Fact]
        public void Excercise4ShowsThe12GonsAndSpaceCyclesThroughTheTilings()
        {
            using var game = new TestGame(4);
            var ex = game.Excercise<Excercise04>();
            game.Frame();
            // Kept so that the third NextTiling can be checked to return to this first tiling, a
            // cycle of three.
            var gons = game.Pixel(400, 300);
            Assert.Equal(DarkRed, gons);

            ex.NextTiling();
            game.Frame();
            Assert.Equal(Clear, game.Pixel(20, 20));
            // Counts white pixels along row y = 300. The next tiling must give a different count,
            // since both tilings leave (20, 20) clear.
            var fans = Enumerable.Range(0, 800).Count(x => game.Pixel(x, 300) == White);

            ex.NextTiling();
            game.Frame();
            Assert.Equal(Clear, game.Pixel(20, 20));
            Assert.NotEqual(fans, Enumerable.Range(0, 800).Count(x => game.Pixel(x, 300) == White));

            ex.NextTiling();
            game.Frame();
            Assert.Equal(gons, game.Pixel(400, 300));
        }

        [Fact]
        public void AResizedPanelFillsTheNewSize()
        {
            using var game = new TestGame(4);
            game.Excercise<Excercise04>().ChangeSize(400, 300);
            game.Frame();
            // The projection still spans 800 by 600, so the panel covers the middle quarter.
            Assert.Equal(Clear, game.Pixel(150, 100));
            // The middle quarter of 800 by 600 spans x 200 to 600 and y 150 to 450. So (250, 200)
            // lies inside it and (150, 100) lies outside.
            Assert.NotEqual(Clear, game.Pixel(250, 200));
        }

        [Fact]
        public void Excercise5ShowsTheKnot()
        {
            using var game = new TestGame(5);
            game.Frame();
            int white = 0;
            // Samples every fourth pixel of the top-left 400 by 320 area, which gives 100 × 80 =
            // 8000 samples.
            for (int x = 0; x < 400; x += 4)
                for (int y = 0; y < 320; y += 4)
                    if (game.Pixel(x, y) == White) white++;
            Assert.InRange(white, 2000, 6000);
            // This point lies outside the sampled area and must stay clear.
            Assert.Equal(Clear, game.Pixel(600, 500));
        }

        [Fact]
        public void The12GonsCoverTheWholeBitmap()
        {
            var b = new Bitmap(300, 200);
            new NGonTiling(b).Tile();
            var cleared = Color.FromArgb(56, 56, 56).ToArgb();
            // Every third pixel in both directions must differ from opaque grey (56, 56, 56).
            for (int x = 0; x < 300; x += 3)
                for (int y = 0; y < 200; y += 3)
                    Assert.NotEqual(cleared, b.GetPixel(x, y).ToArgb());
        }

        /// <summary>The leftmost and rightmost white columns.</summary>
        private static (int, int) WhiteSpan(Bitmap b)
        {
            var xs = Enumerable.Range(0, b.Width)
                .Where(x => Enumerable.Range(0, b.Height).Any(y => b.GetPixel(x, y).ToArgb() == Color.White.ToArgb())).ToList();
            // Min throws on an empty list if the bitmap has no white pixel.
            return (xs.Min(), xs.Max());
        }

        [Fact]
        public void TheFansAreCentredAndTheSpiralShiftsTheLastFourByTheFansEdge()
        {
            var b = new Bitmap(600, 600);
            var tiling = new TriangleTiling(b);
            tiling.Tile();
            var (left, right) = WhiteSpan(b);
            // A sum near 600 puts the midpoint of the white span at about x = 300, the centre of
            // the 600-wide bitmap.
            Assert.InRange(left + right, 596, 602);

            tiling.TileSpiral();
            var (spiralLeft, spiralRight) = WhiteSpan(b);
            // After four fans the frame has turned half a circle, so the shift by the fan's edge
            // point (37, -15) moves the rest 37 pixels to the left.
            Assert.InRange(left - spiralLeft, 34, 40);
            // The right edge must not move.
            Assert.Equal(right, spiralRight);
        }

        /// <summary>Draws a grid of knot cells of 40 pixels, with the walls given, on a transparent bitmap.</summary>
        private static Bitmap Knot(int rows, int cols, Action<CelticCellTeritary[,]> walls)
        {
            // The extra pixel keeps the outer edges inside the image. For 2 by 2 cells that is 81
            // by 81, with the edge lines at 80.
            var b = new Bitmap(cols * 40 + 1, rows * 40 + 1);
            var cells = new CelticCellTeritary[rows, cols];
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    cells[i, j] = new CelticCellTeritary(i, j, 40);
            walls(cells);
            using var g = Graphics.FromImage(b);
            // Each cell gets the whole grid, so the walls are set before any drawing.
            foreach (var c in cells) c.DrawCell(g, cells);
            return b;
        }

        /// <summary>
        /// Compares full ARGB, so a transparent pixel never matches.
        /// </summary>
        private static bool Is(Bitmap b, int x, int y, Color c) => b.GetPixel(x, y).ToArgb() == c.ToArgb();

        [Fact]
        public void KnotCellsDrawTheirWallsAndTheOuterEdges()
        {
            var b = Knot(2, 2, cells => { cells[0, 0].wallN = true; cells[1, 1].wallW = true; });
            // (3, 0) lies on the top edge of cell (0,0), where its north wall is.
            Assert.True(Is(b, 3, 0, Color.Black));
            // x = 40 in row 1 (y 40 to 80) is the west side of cell (1,1).
            Assert.True(Is(b, 40, 77, Color.Black));
            // The right and bottom outer edges are black although no wall is set there.
            Assert.True(Is(b, 80, 3, Color.Black));
            Assert.True(Is(b, 3, 80, Color.Black));
            // No wall between the two top cells.
            Assert.False(Is(b, 40, 37, Color.Black));
        }

        [Fact]
        public void KnotStrandsStopShortOfOneCornerAlternatelyByRow()
        {
            var b = Knot(3, 3, cells => { });
            // Cell (0,0), an even row: the end at the top-right corner is cut short, the other is capped.
            Assert.Equal(0, b.GetPixel(33, 7).A);
            Assert.True(Is(b, 3, 37, Color.White));
            // Cell (1,1), an odd row: the other way round.
            Assert.True(Is(b, 40 + 37, 40 + 3, Color.White));
            // Alpha 0 means nothing was drawn at this point.
            Assert.Equal(0, b.GetPixel(40 + 7, 40 + 33).A);
        }
    }
}
