using OpenTK.Windowing.Desktop;
using OpenTK.Mathematics;

namespace OpenTK_tutorial
{
    public class Program
    {
        public static void Main(string[] args)
        {
            
            // The using block disposes the window and its GL context after Run returns.
            // The first argument is the exercise, 1 to 8; without one it is 8.
            using (Game game = new Game(800, 600, "Game window", args.Length > 0 ? int.Parse(args[0]) : 8))
            {
                game.Run();
            }

        }
    }
}
