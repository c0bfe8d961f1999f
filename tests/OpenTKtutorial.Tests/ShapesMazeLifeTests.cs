/*
 * Tests for exercises 1 to 3 and for the maze and life classes behind them. The exercise tests
 * drive a TestGame frame by frame and check colours at chosen pixels, using Field and SetField to
 * read or plant private state between frames, such as the square's position. The maze and life
 * tests call the classes directly and check structure rather than pixels: a maze must be a
 * spanning tree with a closed outline, and a life step must keep the rules with edges that wrap.
 */
using System.Reflection;
using EvleDor.Excercises;
using Excercises;
using OpenTK.Mathematics;
using OpenTK_tutorial.Excercises.Ex01;
using OpenTK_tutorial.Objects;
using Xunit;

namespace OpenTKtutorial.Tests
{
    public class ShapesMazeLifeTests
    {
        /// <summary>
        /// Pixel colours are compared exactly against these tuples, with no tolerance.
        /// </summary>
        private static readonly (int, int, int) Green = (0, 255, 0), Yellow = (242, 210, 4), Red = (255, 0, 0);

        /// <summary>
        /// GetField on the runtime type with NonPublic finds that type's own private fields, not
        /// private fields declared in a base class; a wrong name fails at the ! as a
        /// NullReferenceException.
        /// </summary>
        private static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(o)!;

        private static void SetField(object o, string name, object value) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(o, value);

        [Fact]
        public void Excercise1ShowsTheTriangleThenSwitchesToTheMovingSquareAndBack()
        {
            using var game = new TestGame(1);
            var ex = game.Excercise<Excercise01>();
            game.Frame();
            Assert.Equal(Green, game.Pixel(400, 300));

            ex.NextDemo();
            // Planting the position makes the pixel check independent of how far the square moved
            // in the elapsed time.
            SetField(ex, "x", 100f);
            SetField(ex, "y", 100f);
            game.Frame();
            // The square's corner is at (100, 100) from the centre, up and to the right.
            Assert.Equal(Green, game.Pixel(505, 190));
            Assert.NotEqual(Green, game.Pixel(400, 300));

            // A second NextDemo must go back to the triangle, so the demos cycle between the two.
            ex.NextDemo();
            game.Frame();
            Assert.Equal(Green, game.Pixel(400, 300));
        }

        [Fact]
        public void TheSquareTurnsBackOncePastTheWindowsHalfExtents()
        {
            using var game = new TestGame(1);
            var ex = game.Excercise<Excercise01>();
            ex.NextDemo();
            game.Frame();

            // 401 and -301 lie just past the half extents 400 and 300 of the 800 by 600 window,
            // measured from its centre.
            SetField(ex, "x", 401f);
            SetField(ex, "y", -301f);
            // The sleep gives the next frame a nonzero elapsed time, so the square moves after
            // turning.
            Thread.Sleep(20);
            game.Frame();
            Assert.Equal(-1, Field(ex, "stepX"));
            Assert.Equal(1, Field(ex, "stepY"));
            // The turn and a step back inward happen in the same frame.
            Assert.True((float)Field(ex, "x") < 401f && (float)Field(ex, "y") > -301f);

            // Inside the bounds the direction stays.
            SetField(ex, "x", 0f);
            // With x reset to 0, well inside the bounds, stepX must still be -1 after another
            // frame.
            Thread.Sleep(20);
            game.Frame();
            Assert.Equal(-1, Field(ex, "stepX"));
        }

        [Fact]
        public void Excercise2DrawsTheMazeCentredAndANewOneStaysCentred()
        {
            using var game = new TestGame(2);
            var ex = game.Excercise<Excercise02>();
            game.Frame();
            AssertYellowCentred(game);

            ex.ResetMaze();
            game.Frame();
            AssertYellowCentred(game);
        }

        private static void AssertYellowCentred(TestGame game)
        {
            // Rows 300 and 301, and columns 400 and 401, are both scanned, so a one-pixel yellow
            // line on either side of the centre is still found.
            var xs = Enumerable.Range(0, 800).Where(x => game.Pixel(x, 300) == Yellow || game.Pixel(x, 301) == Yellow).ToList();
            var ys = Enumerable.Range(0, 600).Where(y => game.Pixel(400, y) == Yellow || game.Pixel(401, y) == Yellow).ToList();
            Assert.NotEmpty(xs);
            Assert.NotEmpty(ys);
            // A centred drawing has its first and last yellow pixels summing to about twice the
            // centre: 800 across and 600 down, within 4. Yellow from 150 to 649 sums to 799.
            Assert.InRange(xs.Min() + xs.Max(), 796, 804);
            Assert.InRange(ys.Min() + ys.Max(), 596, 604);
        }

        [Fact]
        public void TheMazeIsASpanningTreeOfItsGrid()
        {
            var maze = new Maze();
            maze.GenerateMaze(7, 5);
            Cell[,] cells = maze.cells;

            // Each open wall joins two cells; a spanning tree of 35 cells has 34 such joins.
            var joins = new List<(Cell, Cell)>();
            foreach (Cell c in cells)
            {
                // Only north and west walls are counted, so each inner wall is seen once, from the
                // cell below or to the right of it; an open outer north or west wall would index
                // row or column -1 and throw.
                if (!c.north) joins.Add((c, cells[c.row - 1, c.col]));
                if (!c.west) joins.Add((c, cells[c.row, c.col - 1]));
            }
            // A connected grid with exactly one join fewer than its cells has no loop, so together
            // with the reach check below the maze is a spanning tree.
            Assert.Equal(7 * 5 - 1, joins.Count);

            var reached = new HashSet<Cell> { cells[0, 0] };
            // Passes over the joins repeat until one adds no cell; a join passes the test only
            // with exactly one end reached, so one Add succeeds and grew becomes true, and the
            // non-short-circuit | runs both Adds.
            for (bool grew = true; grew;)
            {
                grew = false;
                foreach (var (a, b) in joins)
                    if (reached.Contains(a) != reached.Contains(b))
                        grew = reached.Add(a) | reached.Add(b);
            }
            Assert.Equal(7 * 5, reached.Count);
        }

        [Fact]
        public void TheMazeDrawingClosesTheOutline()
        {
            var mo = new MazeObject(new Vector3(), new Vector3(), 1);
            mo.GenerateNewMaze(6, 3);
            // The drawn outline is expected on a grid of eighths: the 3 by 6 cells run from 1/8 to
            // 4/8 across and from 1/8 to 7/8 up.
            float cell = 1f / 8;
            var segments = new List<(float x0, float y0, float x1, float y1)>();
            // Each segment takes six floats, two vertices of x, y and z, so its ends are at v, v +
            // 1 and v + 3, v + 4; z is ignored.
            for (int v = 0; v < mo.vertices.Length; v += 6)
                segments.Add((mo.vertices[v], mo.vertices[v + 1], mo.vertices[v + 3], mo.vertices[v + 4]));

            // Each side of the 3 by 6 cell outline is covered along its whole length.
            AssertCovered(segments.Where(s => Same(s.y0, cell) && Same(s.y1, cell)).Select(s => (s.x0, s.x1)), cell, 4 * cell);
            AssertCovered(segments.Where(s => Same(s.y0, 7 * cell) && Same(s.y1, 7 * cell)).Select(s => (s.x0, s.x1)), cell, 4 * cell);
            AssertCovered(segments.Where(s => Same(s.x0, cell) && Same(s.x1, cell)).Select(s => (s.y0, s.y1)), cell, 7 * cell);
            AssertCovered(segments.Where(s => Same(s.x0, 4 * cell) && Same(s.x1, 4 * cell)).Select(s => (s.y0, s.y1)), cell, 7 * cell);
        }

        /// <summary>
        /// Compares with a tolerance of 1e-5, since the ends come from float sums of 1/8 steps.
        /// </summary>
        private static bool Same(float a, float b) => Math.Abs(a - b) < 1e-5;

        private static void AssertCovered(IEnumerable<(float a, float b)> spans, float from, float to)
        {
            // Spans are taken lowest end first, and reach grows only while each starts no later
            // than the current reach: (1/8, 2/8) and (2/8, 4/8) reach 4/8, but (1/8, 2/8) then
            // (3/8, 4/8) stop at 2/8 and fail.
            float reach = from;
            foreach (var (lo, hi) in spans.Select(s => (Math.Min(s.a, s.b), Math.Max(s.a, s.b))).OrderBy(s => s.Item1))
                if (lo <= reach + 1e-5) reach = Math.Max(reach, hi);
            Assert.True(reach >= to - 1e-5, $"covered to {reach}, not to {to}");
        }

        [Fact]
        public void Excercise3StepsLifeEveryHalfSecondAndRStartsItAgain()
        {
            using var game = new TestGame(3);
            var ex = game.Excercise<Excercise03>();
            // The frame times add up to 0.4 after the second call, short of the half second, so
            // the grid must be unchanged; the third brings 0.7, so a step must have come.
            game.Frame(0.1);
            var first = Snapshot(game);
            Assert.Contains(Green, first);
            Assert.Contains(Red, first);

            game.Frame(0.3);
            Assert.Equal(first, Snapshot(game));
            game.Frame(0.3);
            Assert.NotEqual(first, Snapshot(game));

            // Starting life again must redraw exactly the opening grid of the first snapshot.
            ex.GenerateLife(20, 10, 30);
            game.Frame(0.01);
            Assert.Equal(first, Snapshot(game));
        }

        /// <summary>The colour at the middle of each cell of the 10 by 20 grid.</summary>
        private static List<(int, int, int)> Snapshot(TestGame game)
        {
            var cells = new List<(int, int, int)>();
            // Cells are 31 pixels, with the grid's left edge at 400 - 150 and its bottom at 600,
            // and rows count up from the bottom; row 0, column 0 is sampled at (265, 585).
            for (int row = 0; row < 19; row++)
                for (int col = 0; col < 10; col++)
                    cells.Add(game.Pixel(400 - 150 + col * 31 + 15, 300 + 300 - row * 31 - 15));
            return cells;
        }

        [Fact]
        public void LifeKeepsTheRulesOnATorus()
        {
            var life = new GameOfLife();
            // The random start only sizes the grid at 5 rows and 6 columns; every cell is cleared
            // next, so the blinker is the only life.
            life.GenerateRandLife(5, 6);
            foreach (LifeCell c in life.cells) c.alive = false;
            // A blinker across the corner: (0,5), (0,0), (0,1) in a row, wrapping at the right edge.
            life.cells[0, 5].alive = life.cells[0, 0].alive = life.cells[0, 1].alive = true;

            life.NextStep();

            // The middle survives with two neighbours, the ends die, and cells above and below are
            // born with three, the one above wrapping to the bottom row.
            var alive = life.cells.Cast<LifeCell>().Where(c => c.alive).Select(c => (c.row, c.col)).ToHashSet();
            Assert.Equal(new HashSet<(int, int)> { (4, 0), (0, 0), (1, 0) }, alive);
        }
    }
}
