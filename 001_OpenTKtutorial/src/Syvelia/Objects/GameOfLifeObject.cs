/*
 * Shows a Game of Life board as a grid of Square objects coloured from the state of a GameOfLife
 * instance. The constructor creates a random 20-row by 10-column board and sizes the squares to
 * fit width and height. Initialize must run on the squares before Draw. UpdateLife advances only
 * the simulation; Draw then colours each square green if its cell is alive and red otherwise, and
 * draws it.
 */
using EvleDor.Excercises;
using OpenTK;
using OpenTK_tutorial.Objects;
using System;
using OpenTK.Mathematics;
using OpenTK_tutorial.Shaders;

namespace Syvelia.Objects
{
    internal class GameOfLifeObject : GameObject
    {
        private GameOfLife gol;

        private int width;
        private int height;
        private float cellsize;

        private GameObject[,] cells;
        public GameOfLifeObject(int width, int height)
        {
            gol = new GameOfLife();

            this.width = width;
            this.height = height;
            GenerateNewLife(20, 10);
        }

        internal void Center()
        {
            // Offset by half the board: x from the square grid's columns, y from the simulation's
            // rows. The offset is added to each square, so calling this twice shifts the board
            // twice.
            Translation = new Vector3(-(cellsize * cells.GetLength(1))/2, -(cellsize* gol.cells.GetLength(0))/2, 0);
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                    cells[i, j].Translation += Translation;
            }
        }

        public void GenerateNewLife(int rows, int cols)
        {
            gol.GenerateRandLife(rows, cols);
            cells = new GameObject[rows, cols];
            
            //set size depending on window size
            float cols_size = width / cols;
            // Integer division happens before the float conversion: width 800 over 10 columns
            // gives 80, height 600 over 20 rows gives 30, and cellsize is 30.
            float row_size = height / rows;
            cellsize = Math.Min(row_size, cols_size);

            

            for (int i = 0; i < cells.GetLength(0); i++)
            {
        
                for (int j = 0; j < cells.GetLength(1); j++)
                {
                    // The extra +j and +i add a one-unit gap between squares; row i maps to y and
                    // column j to x.
                    Square square = new Square(new Vector3(j * cellsize + j, i * cellsize + i, 0), new Vector3(), cellsize);
                    cells[i,j] = square;

                }
                
            }
        }

        public override void Initialize()
        {
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                    cells[i, j].Initialize();
            }
        }

        public void UpdateLife()
        {
            // Colours change only on the next Draw.
            gol.NextStep();
        }
        public override void Draw(ShaderProgram shader)
        {
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                {
                    // Indexes the simulation with the square grid's bounds, so both must have the
                    // same shape.
                    if(gol.cells[i,j].alive)
                        cells[i, j].SetColor(new Vector3(0, 1, 0), shader);
                    else
                        cells[i, j].SetColor(new Vector3(1, 0, 0), shader);
                    cells[i, j].Draw(shader);
                }
            }
        }
    }
}
