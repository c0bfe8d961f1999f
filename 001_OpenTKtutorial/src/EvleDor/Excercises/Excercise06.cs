/*
 * Turns a fixed input image into a grid of block brightnesses and renders that grid three ways
 * while the texture is built. Two renderings are text pictures printed to the console with their
 * run times: one picks the nearest character per block, and one makes the same choice with the
 * CP-SAT solver. The third is a mosaic of tile images, chosen by CP-SAT so that neighbouring edges
 * match, and drawn into a window-sized bitmap. GetBlockBrightness feeds all three, and LoadTiles
 * and ComputeTileWeights supply the tiles and their mean brightness. The finished bitmap goes to a
 * Texture on unit 0, which the full-window panel shows each frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Schema;
using Google.OrTools.Sat;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Mathematics;
using OpenTK_tutorial.Objects;
using OpenTK_tutorial.Shaders;
using CpModel = Google.OrTools.Sat.CpModel;

namespace EvleDor.Excercises
{
    class Excercise06 : BasicExcercise
    {
        TexturedSquare panel;
        Texture t;

        public Excercise06(int width, int height) : base(width, height)
        {
            InitializeTexture(width, height);

            panel = new TexturedSquare(new Vector3(-width / 2f, -height / 2f, 0),
                new Vector3(), new Vector3(width, height, 1));
            panel.Initialize();
            shader = new TextureShader("Shaders/tex_shader.vert", "Shaders/tex_shader.frag");
        }

        public override void ChangeSize(int newW, int newH)
        {
            base.ChangeSize(newW, newH);
            panel.ScaleVector = new Vector3(newW, newH, 1);
            panel.Translation = new Vector3(-newW / 2f, -newH / 2f, 0);
        }

        private void InitializeTexture(int width, int height)
        {
            // The tile mosaic is drawn on this bitmap, which is uploaded as the panel texture. The
            // text art goes to the console.
            Bitmap b = new Bitmap(width, height);
            // blockSize is the side of each square block in pixels and sets the grid size for all
            // three renderings; the tile drawing places tiles 10 pixels apart (50 × 0.2), which
            // matches this value.
            int blockSize = 10;

            // The two console renderings are timed separately; Restart zeroes the stopwatch and
            // starts it again, so the second figure leaves out the first.
            var timer = new System.Diagnostics.Stopwatch();
            timer.Start();

            ASCIIArt(blockSize);

            timer.Stop();
            Console.WriteLine("Elapsed={0}", timer.Elapsed);

            timer.Restart();

            ASCIILinearOptimization(blockSize);

            timer.Stop();
            Console.WriteLine("Elapsed={0}", timer.Elapsed);

            TileLinearOptimization(b, blockSize);

            t = new Texture(b);
            t.Initialize(TextureUnit.Texture0);
        }
        /// <summary>
        /// Splits the image into blockSize squares and returns each block's mean luminance in 0..1,
        /// indexed [row, column]. Block counts round up, so a 105-pixel-wide image with blockSize
        /// 10 gives 11 columns, and the last column averages only its 5 in-image pixel columns;
        /// pixelCount counts just those, so edge blocks are not darkened.
        /// </summary>
        public static double[,] GetBlockBrightness(string filePath, int blockSize = 10)
        {
            using Bitmap image = (Bitmap)Bitmap.FromFile(filePath);

            int numBlocksX = (int)Math.Ceiling((double)image.Width / blockSize);
            int numBlocksY = (int)Math.Ceiling((double)image.Height / blockSize);

            double[,] brightnessArray = new double[numBlocksY, numBlocksX];

            for (int blockY = 0; blockY < numBlocksY; blockY++)
            {
                for (int blockX = 0; blockX < numBlocksX; blockX++)
                {
                    double totalBrightness = 0;
                    int pixelCount = 0;

                    for (int y = 0; y < blockSize; y++)
                    {
                        for (int x = 0; x < blockSize; x++)
                        {
                            int pixelX = blockX * blockSize + x;
                            int pixelY = blockY * blockSize + y;

                            if (pixelX < image.Width && pixelY < image.Height)
                            {
                                Color pixel = image.GetPixel(pixelX, pixelY);
                                // Rec. 709 luminance weights: pure white (255, 255, 255) gives 1.0
                                // and pure green gives 0.7152.
                                double brightness =
                                    (0.2126 * pixel.R + 0.7152 * pixel.G + 0.0722 * pixel.B) / 255.0;
                                totalBrightness += brightness;
                                pixelCount++;
                            }
                        }
                    }

                    brightnessArray[blockY, blockX] = totalBrightness / pixelCount;
                }
            }

            return brightnessArray;
        }

        /// <summary>
        /// Chooses one tile per image block with CP-SAT so that the summed brightness mismatch is
        /// as small as possible while neighbouring tiles agree along shared edges, then draws the
        /// chosen tiles into texture. The grid comes from the input image, not from the bitmap
        /// size. If the solver finds no solution, the bitmap is left as it was.
        /// </summary>
        private void TileLinearOptimization(Bitmap texture, int blockSize)
        {
            var bitmaps = LoadTiles();
            var weights = ComputeTileWeights(bitmaps);

            double[,] brightnesses = GetBlockBrightness("./Input/Lena.jpg", blockSize);

            // creates the model.
            CpModel model = new CpModel();
            // Each 0/1 variable is kept under its name x{row}_{col}_{tile} so the edge constraints
            // can look up a neighbour's variables; the underscores keep names such as x1_11_2 and
            // x11_1_2 apart, which Dictionary.Add requires.
            Dictionary<string, IntVar> varsCache = new Dictionary<string, IntVar>();

            // prepare objective vars
            var objectiveVars = LinearExpr.NewBuilder(2);
            for (var i = 0; i < brightnesses.GetLength(0); i++)
            {
                for (var j = 0; j < brightnesses.GetLength(1); j++)
                {
                    var varList = new List<IntVar>();
                    for (int c = 0; c < bitmaps.Length; c++)
                    {
                        string name = $"x{i}_{j}_{c}";
                        var x = model.NewIntVar(0, 1, name);

                        varsCache.Add(name, x);
                        varList.Add(x);

                        // Cost is the truncated brightness gap in hundredths: block 0.63 against
                        // tile weight 0.40 gives 23. Because of truncation, gaps within the same
                        // hundredth cost the same.
                        var objectiveVarCoeff = (long)(100 * Math.Abs(brightnesses[i, j] - weights[c]));
                        objectiveVars.AddTerm(x, objectiveVarCoeff);
                    }

                    // Each tile index falls in exactly one of two groups for the shared horizontal
                    // edge. The first equality says the tile above is in {2,3,6,7,9,11,13,15}
                    // exactly when this tile is in {2,3,6,7,10,11,14,15}; since each cell picks
                    // one tile, each side sums to 0 or 1. The lookups expect at least 16 tiles,
                    // and with fewer a missing key throws KeyNotFoundException.
                    if (i > 0)
                    {
                        var pretabla = $"x{i - 1}_{j}_";
                        var tabla = $"x{i}_{j}_";
                        model.Add(
                            varsCache[pretabla + "2"] +
                            varsCache[pretabla + "3"] +
                            varsCache[pretabla + "6"] +
                            varsCache[pretabla + "7"] +
                            varsCache[pretabla + "9"] +
                            varsCache[pretabla + "11"] +
                            varsCache[pretabla + "13"] +
                            varsCache[pretabla + "15"]
                            ==
                            varsCache[tabla + "2"] +
                            varsCache[tabla + "3"] +
                            varsCache[tabla + "6"] +
                            varsCache[tabla + "7"] +
                            varsCache[tabla + "10"] +
                            varsCache[tabla + "11"] +
                            varsCache[tabla + "14"] +
                            varsCache[tabla + "15"]
                        );
                        // Same rule for the other group; these sets are the complements, within 0
                        // to 15, of the sets above.
                        model.Add(
                            varsCache[pretabla + "0"] +
                            varsCache[pretabla + "1"] +
                            varsCache[pretabla + "4"] +
                            varsCache[pretabla + "5"] +
                            varsCache[pretabla + "8"] +
                            varsCache[pretabla + "10"] +
                            varsCache[pretabla + "12"] +
                            varsCache[pretabla + "14"]
                            ==
                            varsCache[tabla + "0"] +
                            varsCache[tabla + "1"] +
                            varsCache[tabla + "4"] +
                            varsCache[tabla + "5"] +
                            varsCache[tabla + "8"] +
                            varsCache[tabla + "9"] +
                            varsCache[tabla + "12"] +
                            varsCache[tabla + "13"]
                        );
                    }

                    // The shared vertical edge with the left neighbour is matched the same way:
                    // {1,3,5,7,9,11,14,15} on the left tile against {1,3,5,7,10,11,13,15} on this
                    // one, with the complement sets in the second equality.
                    if (j > 0)
                    {
                        var pretabla = $"x{i}_{j - 1}_";
                        var tabla = $"x{i}_{j}_";

                        model.Add(
                            varsCache[pretabla + "1"] +
                            varsCache[pretabla + "3"] +
                            varsCache[pretabla + "5"] +
                            varsCache[pretabla + "7"] +
                            varsCache[pretabla + "9"] +
                            varsCache[pretabla + "11"] +
                            varsCache[pretabla + "14"] +
                            varsCache[pretabla + "15"]
                            ==
                            varsCache[tabla + "1"] +
                            varsCache[tabla + "3"] +
                            varsCache[tabla + "5"] +
                            varsCache[tabla + "7"] +
                            varsCache[tabla + "10"] +
                            varsCache[tabla + "11"] +
                            varsCache[tabla + "13"] +
                            varsCache[tabla + "15"]
                        );
                        model.Add(
                            varsCache[pretabla + "0"] +
                            varsCache[pretabla + "2"] +
                            varsCache[pretabla + "4"] +
                            varsCache[pretabla + "6"] +
                            varsCache[pretabla + "8"] +
                            varsCache[pretabla + "10"] +
                            varsCache[pretabla + "12"] +
                            varsCache[pretabla + "13"]
                            ==
                            varsCache[tabla + "0"] +
                            varsCache[tabla + "2"] +
                            varsCache[tabla + "4"] +
                            varsCache[tabla + "6"] +
                            varsCache[tabla + "8"] +
                            varsCache[tabla + "9"] +
                            varsCache[tabla + "12"] +
                            varsCache[tabla + "14"]
                        );
                    }

                    // Exactly one tile per block; without this rule every variable could be 0,
                    // which satisfies all the edge equalities and costs nothing.
                    model.Add(LinearExpr.Sum(varList) == 1);
                }
            }


            model.Minimize(objectiveVars);

            CpSolver solver = new CpSolver();

            CpSolverStatus status = solver.Solve(model);

            using var g = Graphics.FromImage(texture);
            // Scaling by 0.2 turns the 50-unit step below into 10 pixels, so column 3 lands at x =
            // 30, one blockSize block per tile.
            g.ScaleTransform(.2f, .2f);

            // Feasible means the solver found a valid tiling that is not proven cheapest; Optimal
            // means it proved the tiling cheapest.
            if (status == CpSolverStatus.Feasible || status == CpSolverStatus.Optimal)
            {
                for (var i = 0; i < brightnesses.GetLength(0); i++)
                {
                    for (var j = 0; j < brightnesses.GetLength(1); j++)
                    {
                        for (int c = 0; c < bitmaps.Length; c++)
                        {
                            string name = $"x{i}_{j}_{c}";

                            if (solver.Value(varsCache[name]) == 1)
                            {
                                // Here i is the row and j the column, so j is x and i is y.
                                g.DrawImage(bitmaps[c], j * 50, i * 50);
                            }
                        }
                    }
                }
            }
            else
            {
                Console.WriteLine("No solution found.");
            }

            // The tile bitmaps are freed only after drawing, because DrawImage reads from them.
            foreach (var bitmap in bitmaps) bitmap.Dispose();
        }

        /// <summary>
        /// Returns each tile's mean luminance using the same weights as GetBlockBrightness, so tile
        /// weights and block brightnesses share one 0..1 scale. Both loops run up to Width, so the
        /// average covers a Width × Width square from the top-left corner.
        /// </summary>
        private double[] ComputeTileWeights(Bitmap[] tiles)
        {
            double[] weights = new double[tiles.Length];
            for (int i = 0; i < tiles.Length; i++)
            {
                double totalWeight = 0;
                for (int u = 0; u < tiles[i].Width; u++)
                {
                    for (int v = 0; v < tiles[i].Width; v++)
                    {
                        Color pixel = tiles[i].GetPixel(u, v);
                        double brightness =
                            (0.2126 * pixel.R + 0.7152 * pixel.G + 0.0722 * pixel.B) / 255.0;
                        totalWeight += brightness;
                    }
                }

                weights[i] = totalWeight / (tiles[i].Width * tiles[i].Width);
            }

            return weights;
        }

        /// <summary>
        /// Tile index c in the model is the file's position in this list, sorted ordinally by name,
        /// so the edge-constraint sets depend on how the file names sort.
        /// </summary>
        private Bitmap[] LoadTiles()
        {
            string directoryPath = "./Input/Tiles/";
            DirectoryInfo di = new DirectoryInfo(directoryPath);
            // Sorted by name, as on Windows; Linux lists a folder in no set order.
            FileInfo[] aFiles = di.GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal).ToArray();
            List<Bitmap> bitmaps = new List<Bitmap>();
            for (int i = 0; i < aFiles.Length; i++)
            {
                // Bitmap.FromFile keeps each file open until its bitmap is disposed.
                bitmaps.Add((Bitmap)Bitmap.FromFile(directoryPath + @"/" + aFiles[i].Name));
            }

            return bitmaps.ToArray();
        }

        /// <summary>
        /// Solves the character choice as a CP-SAT model. No constraint links neighbouring blocks,
        /// so the optimum is the cheapest character for each block, as in ASCIIArt. Truncating
        /// costs to whole hundredths can make two characters cost the same, and then the solver may
        /// pick either. Each character is printed followed by a space.
        /// </summary>
        private void ASCIILinearOptimization(int blockSize)
        {
            // Define characters and their corresponding brightness values
            char[] characters = { '■', '@', '#', '?', '!', 'x', '-', ',', '.', ' ' };
            double[] charBrightnesses =
                { 1.0, 0.9, 0.8, 0.7, 0.6, 0.5, 0.3, 0.2, 0.1, 0.0 }; // Normalized brightness values

            // Load the image and compute block brightnesses
            double[,] brightnesses = GetBlockBrightness("./Input/Lena.jpg", blockSize);

            // Create the CP model
            CpModel model = new CpModel();
            List<IntVar> vars = new List<IntVar>();

            // Create variables and objective
            var objectiveVars = LinearExpr.NewBuilder(2);
            for (int i = 0; i < brightnesses.GetLength(0); i++)
            {
                for (int j = 0; j < brightnesses.GetLength(1); j++)
                {
                    var varList = new List<IntVar>();
                    for (int c = 0; c < characters.Length; c++)
                    {
                        // Variables are added to vars in row, column, character order, and the
                        // print loop advances cnt in that same order, so the two loop nests must
                        // stay alike.
                        var x = model.NewIntVar(0, 1, $"x_{i}_{j}_{c}");
                        vars.Add(x);
                        varList.Add(x);

                        // Assign the cost to the 'x' variable for each character
                        long objectiveVarCoeff = (long)(100 * Math.Abs(brightnesses[i, j] - charBrightnesses[c]));
                        objectiveVars.AddTerm(x, objectiveVarCoeff);
                    }

                    // Ensure exactly one character is chosen per block
                    model.Add(LinearExpr.Sum(varList) == 1);
                }
            }


            // Minimize the total brightness difference
            model.Minimize(objectiveVars);

            // Create and solve the CP-SAT solver
            CpSolver solver = new CpSolver();
            CpSolverStatus status = solver.Solve(model);

            // Print results
            if (status == CpSolverStatus.Feasible || status == CpSolverStatus.Optimal)
            {
                var cnt = 0;
                for (int i = 0; i < brightnesses.GetLength(0); i++)
                {
                    for (int j = 0; j < brightnesses.GetLength(1); j++)
                    {
                        for (int c = 0; c < characters.Length; c++)
                        {
                            if (solver.Value(vars[cnt]) == 1)
                            {
                                Console.Write($"{characters[c]} ");
                            }

                            cnt++;
                        }
                    }

                    // A line break ends each row of blocks, so the console picture keeps the
                    // image's rows.
                    Console.WriteLine();
                }
            }
            else
            {
                Console.WriteLine("No solution found.");
            }
        }

        /// <summary>
        /// Picks, for each block, the character with the closest brightness and prints it with no
        /// separator. The strict comparison keeps the earlier, brighter character on ties; for
        /// example, a block of 0.34 is nearest 0.3 and prints '-'.
        /// </summary>
        private void ASCIIArt(int blockSize)
        {
            // Define characters and their corresponding brightness values
            char[] characters = { '■', '@', '#', '?', '!', 'x', '-', ',', '.', ' ' };
            double[] charBrightnesses =
                { 1.0, 0.9, 0.8, 0.7, 0.6, 0.5, 0.3, 0.2, 0.1, 0.0 }; // Normalized brightness values

            // Load the image and compute block brightnesses
            double[,] brightnesses = GetBlockBrightness("./Input/Lena.jpg", blockSize);

            // Print the closest character for each block
            for (int i = 0; i < brightnesses.GetLength(0); i++)
            {
                for (int j = 0; j < brightnesses.GetLength(1); j++)
                {
                    double block = brightnesses[i, j];
                    double diff = Math.Abs(block - charBrightnesses[0]);
                    int chosenCharIndex = 0;

                    for (int t = 1; t < characters.Length; t++)
                    {
                        if (diff > Math.Abs(block - charBrightnesses[t]))
                        {
                            diff = Math.Abs(block - charBrightnesses[t]);
                            chosenCharIndex = t;
                        }
                    }

                    Console.Write(characters[chosenCharIndex]);
                }

                Console.WriteLine();
            }
        }


        /// <summary>
        /// Clears the image and draws the panel with the texture built at construction; nothing is
        /// recomputed per frame.
        /// </summary>
        public override void Draw(Matrix4 view, Matrix4 projection)
        {
            ClearImage();

            shader.Use();
            shader.SetUniforms(view, projection);
            panel.Draw(shader);
        }
    }
}
