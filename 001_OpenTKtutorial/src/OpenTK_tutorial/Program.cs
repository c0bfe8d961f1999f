using OpenTK.Windowing.Desktop;
using OpenTK.Mathematics;

namespace OpenTK_tutorial
{
    public class Program
    {
        public static void Main(string[] args)
        {
            
            // The using block disposes the window and its GL context after Run returns.
            using (Game game = new Game(800, 600, "Game window"))
            {
                game.Run();
            }

        }
    }
}
