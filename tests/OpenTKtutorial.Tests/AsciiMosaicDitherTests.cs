/*
 * Tests for exercises 6 and 7: exercise 6 prints an image as ASCII art by two methods, each with a
 * time line, and shows a mosaic of tiles, and exercise 7 shows a moving black and white dither.
 * Some tests build a whole TestGame and read its pixels after Frame. Others call private methods
 * of Excercise06 through Call, with images written by Greys into the Input folder that InFolder
 * creates. InFolder and the game test both swap the process-wide Console.Out, and InFolder also
 * swaps the working directory; each restores them in a finally.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;
using EvleDor.Excercises;
using Xunit;

namespace OpenTKtutorial.Tests
{
    public class AsciiMosaicDitherTests
    {
        /// <summary>Runs what with Input/ of a new folder as the working directory and returns what it printed.</summary>
        private static string InFolder(Action<string> prepare, Action what)
        {
            // The working directory is process-wide, so it is saved here and put back in the
            // finally even when what throws.
            string home = Directory.GetCurrentDirectory();
            string folder = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(folder, "Input", "Tiles"));
            // prepare runs before the working directory changes, so it gets the full path of Input
            // rather than a relative one.
            prepare(Path.Combine(folder, "Input"));
            var output = new StringWriter();
            var console = Console.Out;
            try
            {
                Directory.SetCurrentDirectory(folder);
                Console.SetOut(output);
                what();
            }
            finally
            {
                Console.SetOut(console);
                Directory.SetCurrentDirectory(home);
                // The recursive delete removes every image the test wrote; the captured output
                // survives it and is read below.
                Directory.Delete(folder, true);
            }
            return output.ToString();
        }

        /// <summary>An image of blocks of 10 pixels, [row, column], in the given greys.</summary>
        private static void Greys(string path, int[,] greys)
        {
            // Each entry of greys becomes a 10 by 10 square, so one row of four greys gives a
            // bitmap 40 wide and 10 high.
            using var b = new Bitmap(10 * greys.GetLength(1), 10 * greys.GetLength(0));
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                {
                    // x / 10 picks the column and y / 10 the row: pixel (25, 3) takes greys[0, 2].
                    int grey = greys[y / 10, x / 10];
                    b.SetPixel(x, y, Color.FromArgb(grey, grey, grey));
                }
            b.Save(path, ImageFormat.Png);
        }

        private static object Call(string method, params object[] args)
        {
            // GetUninitializedObject runs no constructor, so every field of this Excercise06 keeps
            // its default and the method called must work without constructor state; no window or
            // game is created.
            var ex = RuntimeHelpers.GetUninitializedObject(typeof(Excercise06));
            // Invoke wraps any exception the method throws in a TargetInvocationException.
            return typeof(Excercise06).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(ex, args)!;
        }

        [Fact]
        public void Excercise6PrintsBothAsciiImagesWithTheirTimesAndShowsTheMosaic()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            TestGame game;
            // The ASCII images are printed while the game is built, so Console.Out is captured
            // only around the constructor and restored before any assert can throw.
            try { game = new TestGame(6); }
            finally { Console.SetOut(console); }

            using (game)
            {
                var lines = output.ToString().Split(Environment.NewLine);
                Assert.Equal(new string('x', 52), lines[0]);
                Assert.StartsWith("Elapsed=", lines[52]);
                Assert.Equal(string.Concat(Enumerable.Repeat("x ", 52)), lines[53]);
                Assert.StartsWith("Elapsed=", lines[105]);

                game.Frame();
                // 52 by 52 blocks of 10 pixels, each a tile.
                Assert.Equal((192, 192, 192), game.Pixel(515, 515));
                // x = 525 lies past 52 × 10 = 520, outside the mosaic, so it stays black; (515,
                // 515) above falls in block 51, 51, the last one.
                Assert.Equal((0, 0, 0), game.Pixel(525, 100));
            }
        }

        [Fact]
        public void BlockBrightnessAveragesOnlyTheRealPixelsOfPartialBlocks()
        {
            // GetTempFileName creates an empty file, which Save then overwrites with the PNG.
            string path = Path.GetTempFileName();
            using (var b = new Bitmap(25, 13))
            {
                // Black, but white in the last 5 columns and the last 3 rows.
                for (int x = 0; x < 25; x++)
                    for (int y = 0; y < 13; y++)
                        b.SetPixel(x, y, x >= 20 || y >= 10 ? Color.White : Color.Black);
                b.Save(path, ImageFormat.Png);
            }

            double[,] brightness = Excercise06.GetBlockBrightness(path, 10);
            File.Delete(path);

            // A 25 by 13 image in blocks of 10 gives 3 columns and 2 rows, the last ones partial;
            // block [0, 2] covers only x 20 to 24, all white, so it must read 1.0, not the 0.5
            // that dividing its 50 white pixels by a full 100 would give.
            Assert.Equal(2, brightness.GetLength(0));
            Assert.Equal(3, brightness.GetLength(1));
            Assert.Equal(0.0, brightness[0, 0], 6);
            Assert.Equal(1.0, brightness[0, 2], 6);
            Assert.Equal(1.0, brightness[1, 0], 6);
        }

        [Fact]
        public void BothAsciiMethodsChooseTheNearestCharacter()
        {
            // 1.0 is '■', 0.62 nearest to '!' (0.6), 0.04 nearest to ' ' (0.0), 0.17 to ',' (0.2).
            string printed = InFolder(input => Greys(Path.Combine(input, "Lena.jpg"), new[,] { { 255, 158, 10, 43 } }),
                () =>
                {
                    // The 40 by 10 image from Greys gives one row of four blocks, so each method
                    // prints one line of four characters.
                    Call("ASCIIArt", 10);
                    Call("ASCIILinearOptimization", 10);
                });
            var lines = printed.Split(Environment.NewLine);
            Assert.Equal("■! ,", lines[0]);
            // The second method puts a space after each character: '■', '!', ' ' and ',' become
            // eight characters.
            Assert.Equal("■ !   , ", lines[1]);
        }

        [Fact]
        public void TheMosaicsNeighbouringTilesAgreeAcrossEveryEdge()
        {
            // The test reads the mosaic back from this bitmap after the call, block by block.
            var texture = new Bitmap(100, 100);
            InFolder(input =>
            {
                // Each tile a grey of its own, tile c of brightness c/15; the image a ramp, so
                // that the nearest tiles alone would not fit together.
                for (int c = 0; c < 16; c++)
                    using (var tile = new Bitmap(50, 50))
                    {
                        // Grey c × 17 runs from 0 to 255 for c = 0 to 15, so Tile below recovers c
                        // by dividing red by 17 and rounding.
                        using (var g = Graphics.FromImage(tile)) g.Clear(Color.FromArgb(c * 17, c * 17, c * 17));
                        tile.Save(Path.Combine(input, "Tiles", $"tile{c:00}.png"), ImageFormat.Png);
                    }
                var ramp = new int[4, 5];
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 5; j++)
                        ramp[i, j] = (i * 5 + j) * 13;
                Greys(Path.Combine(input, "Lena.jpg"), ramp);
            }, () => Call("TileLinearOptimization", texture, 10));

            // Block (row i, column j) lies at x = 10 j, y = 10 i.
            int Tile(int i, int j) => (int)Math.Round(texture.GetPixel(j * 10 + 5, i * 10 + 5).R / 17.0);
            // Across a horizontal join, the tile above must be in upper exactly when the tile
            // below is in lower; across a vertical join, leftOf for the left tile must match
            // rightOf for the right one. Tile 9 above tile 10 passes (both listed); 9 above 9
            // fails, because 9 is not in lower.
            int[] upper = { 2, 3, 6, 7, 9, 11, 13, 15 }, lower = { 2, 3, 6, 7, 10, 11, 14, 15 };
            int[] leftOf = { 1, 3, 5, 7, 9, 11, 14, 15 }, rightOf = { 1, 3, 5, 7, 10, 11, 13, 15 };
            var used = new HashSet<int>();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 5; j++)
                {
                    used.Add(Tile(i, j));
                    if (i > 0) Assert.Equal(upper.Contains(Tile(i - 1, j)), lower.Contains(Tile(i, j)));
                    if (j > 0) Assert.Equal(leftOf.Contains(Tile(i, j - 1)), rightOf.Contains(Tile(i, j)));
                }
            // More than two distinct tiles must appear, so filling with one tile, or two that fit
            // together, does not pass.
            Assert.True(used.Count > 2);
        }

        [Fact]
        public void Excercise7DithersTheImageToBlackAndWhiteAndMovesThePattern()
        {
            using var game = new TestGame(7);
            game.Frame();
            // k % 8 is the column and k / 8 the row of an 8 by 8 square at (300, 200).
            var before = Enumerable.Range(0, 64).Select(k => game.Pixel(300 + k % 8, 200 + k / 8)).ToList();
            Assert.All(before, p => Assert.True(p == (0, 0, 0) || p == (255, 255, 255)));
            Assert.Contains((0, 0, 0), before);
            Assert.Contains((255, 255, 255), before);

            // The pattern moves a pixel each eighth of a second.
            bool moved = false;
            // Up to ten frames 50 ms apart give about half a second, several of the eighth-second
            // steps, before the test gives up.
            for (int frame = 0; frame < 10 && !moved; frame++)
            {
                Thread.Sleep(50);
                game.Frame();
                moved = !before.SequenceEqual(Enumerable.Range(0, 64).Select(k => game.Pixel(300 + k % 8, 200 + k / 8)));
            }
            Assert.True(moved);
        }
    }
}
