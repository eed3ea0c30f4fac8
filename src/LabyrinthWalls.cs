/// <summary>
/// The LabyrinthWalls create all the physical boundaries of the 
/// Labyrinth play field. There is a wall around the perimeter of the play field
/// and all of the internal walls that form the actual Labyrinth.
/// </summary>
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

/// <summary>
/// Turns a LabyrinthMaze into static Platform bodies. Each cell is a 230-unit square centred at (x
/// * 230, y * 230), and walls are 30 units thick on cell edges. Runs of neighbouring walled edges
/// are merged into one platform rather than one per cell.
/// </summary>
class LabyrinthWalls
{
    private LabyrinthMaze _maze;
    private List<Platform> _platforms;

    private int _width;
    private int _height;

    private bool _forDemo;


    /// <summary>
    /// To create a new Labyrinth walls set.
    /// </summary>
    /// <param name="physicsSimulator">The physics simulator that controls the physics
    /// of the labyrinth game.</param>
    /// <param name="width">The number of squares wide.</param>
    /// <param name="height">The number of squares high.</param>
    /// <param name="random">The fixed random generator for the maze.</param>
    /// <param name="forDemo">Is this for a demo.</param>


    #region Constructor

    public LabyrinthWalls(FarseerGames.FarseerPhysics.PhysicsSimulator physicsSimulator, int width, int height, Random random, bool forDemo)
    {

        // The bar's total equals the number of Increment calls below: W * H top-edge checks, W
        // bottom-edge checks, W * H left-edge checks and H right-edge checks. For a 10 by 8 maze
        // that is 160 + 10 + 8 = 178.
        LabyrinthProgressBar.NewLabyrinthProgressBar((width * height * 2) + width + height);
        // Set the size of the game area.
        _width = width;
        _height = height;

        // Create a new maze.
        _maze = new LabyrinthMaze(_width, _height, random);

        // Create the list of platforms.
        _platforms = new List<Platform>();

        _forDemo = forDemo;

        // Top walls.
        // First we check the top wall of each square.
        // Each time we do find a wall, we need to see if this wall
        // is continuous or not.
        int wallStart = 0;
        // wallStart is the coordinate where the current wall run starts, and wallOpen says whether a run
        // is still open. Both reset for each row because a run never continues into the next row.
        bool wallOpen = false;
        for (int y = 0; y < _maze.GetHeight(); y++)
        {

            wallStart = 0;
            wallOpen = false;
            for (int x = 0; x < _maze.GetWidth(); x++)
            {
                // This tells us if there's a wall here.
                if (_maze.GetTiles()[index(x, y)].Up == null)
                {
                    // The wall continues, so remember that it still has to be closed.
                    wallOpen = true;
                }
                else
                {
                    // We found an opening, so the wall before it ends here.
                    // Using the start of the wall, we will determine how long this
                    // wall should be.
                    if (wallStart != x * 230)
                    {
                       // The platform spans edges from wallStart to x * 230, plus 15 units beyond
                       // each end so its corners meet the perpendicular walls. With wallStart 0 and x
                       // 2 it is 490 long and centred at 0 + 245 - 130 = 115, covering -130 to 360
                       // over cells 0 and 1, whose edges run from -115 to 345. y * 230 - 115 puts
                       // it on the top edge of row y.
                       _platforms.Add(new Platform(physicsSimulator, x * 230 - wallStart + 30, 30f, new Vector2(wallStart + (x * 230 - wallStart + 30) / 2f - 130f, y * 230 - 115),
                            0, false, 0.0f, forDemo));
                    }
                    // When wallStart already equals x * 230, no walled edge lies since the last
                    // opening (as with two neighbouring open cells or an opening at x 0), so no
                    // zero-length platform is made. The next run can start no earlier than the
                    // following cell.
                    wallOpen = false;
                    // And now, we reset the distance since we just overwrote that information.
                    wallStart = (x + 1) * 230;

                    // Done! Now we have walls as long as possible.
                }
                // Progress advances once per edge checked. If the labyrinth is being killed and
                // this is not a demo, construction stops here and the list keeps only the walls
                // made so far.
                LabyrinthProgressBar.Increment();
                if (Labyrinth.IsBeingKilled && !forDemo)
                    return;
                
            }
            // A run still open at the end of the row reaches the right edge, so the maze width
            // serves as its end instead of an opening.
            if (wallOpen)
            {
                _platforms.Add(new Platform(physicsSimulator, _maze.GetWidth() * 230 - wallStart + 30, 30f, new Vector2(wallStart + (_maze.GetWidth() * 230 - wallStart + 30) / 2f - 130f, y * 230 - 115),
                            0, false, 0.0f, forDemo));
            }

        }

        // Bottom walls
        wallStart = 0;
        wallOpen = false;
        // Each interior row's bottom edge is the next row's top edge, already handled above, so
        // only the last row's Down links are checked, with walls placed at H * 230 - 115.
        for (int x = 0; x < _maze.GetWidth(); x++)
        {
                // This tells us if there's a wall here.
                if (_maze.GetTiles()[index(x, _maze.GetHeight() - 1)].Down == null)
                {
                    // The wall continues, so remember that it still has to be closed.
                    wallOpen = true;
                }
                else
                {
                    // We found an opening, so the wall before it ends here.
                    // Using the start of the wall, we will determine how long this
                    // wall should be.
                    if (wallStart != x * 230)
                    {
                       _platforms.Add( new Platform(physicsSimulator, x * 230 - wallStart + 30, 30f, new Vector2(wallStart + (x * 230 - wallStart + 30) / 2f - 130f, _maze.GetHeight() * 230 - 115),
                            0, false, 0.0f, forDemo));
                    }
                    wallOpen = false;
                    // And now, we reset the distance since we just overwrote that information.
                    wallStart = (x + 1) * 230;

                    // Done! Now we have walls as long as possible.
                }
                LabyrinthProgressBar.Increment();
                if (Labyrinth.IsBeingKilled && !forDemo)
                    return;
        }
        if(wallOpen)
        {
                _platforms.Add( new Platform(physicsSimulator,  _maze.GetWidth() * 230 - wallStart + 30, 30f, new Vector2(wallStart + (_maze.GetWidth() * 230 - wallStart + 30) / 2f - 130f, _maze.GetHeight() * 230 - 115),
                            0, false, 0.0f, forDemo));
        }


            // Left walls
            wallStart = 0;
            wallOpen = false;

        // Vertical walls repeat the top-wall pass with x and y swapped. Each column is scanned top
        // to bottom on Left links, the fixed 30 moves to the first size argument, and walls sit at
        // x * 230 - 115, the left edge of column x.
        for (int x = 0; x < _maze.GetWidth(); x++)
        {
            wallStart = 0;
            wallOpen = false;
            for (int y = 0; y < _maze.GetHeight(); y++)
            {
                // This tells us if there's a wall here.
                if (_maze.GetTiles()[index(x, y)].Left == null)
                {
                    // The wall continues, so remember that it still has to be closed.
                    wallOpen = true;
                }
                else
                {
                    // We found an opening, so the wall before it ends here.
                    // Using the start of the wall, we will determine how long this
                    // wall should be.
                    if (wallStart != y * 230)
                    {
                        _platforms.Add(new Platform(physicsSimulator, 30f, y * 230 - wallStart + 30, new Vector2(x * 230 - 115, wallStart + (y * 230 - wallStart + 30) / 2f - 130f),
                        0, false, 0.0f, forDemo));
                    }
                    wallOpen = false;
                    // And now, we reset the distance since we just overwrote that information.
                    wallStart = (y + 1) * 230;

                    // Done! Now we have walls as long as possible.
                }
                LabyrinthProgressBar.Increment();
                if (Labyrinth.IsBeingKilled && !forDemo)
                    return;
            }
            if (wallOpen)
            {
                _platforms.Add(new Platform(physicsSimulator, 30f, _maze.GetHeight() * 230 - wallStart + 30, new Vector2(x * 230 - 115, wallStart + (_maze.GetHeight() * 230 - wallStart + 30) / 2f - 130f),
                0, false, 0.0f, forDemo));
            }


        }

        // Right walls
        wallStart = 0;
        wallOpen = false;
        // As with the bottom pass, interior right edges are the next column's left edges, so only
        // the last column is checked, at W * 230 - 115.
        for (int y = 0; y < _maze.GetHeight(); y++)
        {
            // This tells us if there's a wall here.
            if (_maze.GetTiles()[index(_maze.GetWidth() - 1, y)].Right == null)
            {
                // The wall continues, so remember that it still has to be closed.
                wallOpen = true;
            }
            else
            {
                // We found an opening, so the wall before it ends here.
                // Using the start of the wall, we will determine how long this
                // wall should be.
                if (wallStart != y * 230)
                {
                    _platforms.Add(new Platform(physicsSimulator, 30f, y * 230 - wallStart + 30, new Vector2(_maze.GetWidth() * 230 - 115, wallStart + (y * 230 - wallStart + 30) / 2f - 130f),
                    0, false, 0.0f, forDemo));
                }
                wallOpen = false;
                // And now, we reset the distance since we just overwrote that information.
                wallStart = (y + 1) * 230;

                // Done! Now we have walls as long as possible.
            }
            LabyrinthProgressBar.Increment();
            if (Labyrinth.IsBeingKilled && !forDemo)
                return;
        }
        if (wallOpen)
        {
                        _platforms.Add(new Platform(physicsSimulator, 30f, _maze.GetHeight() * 230 - wallStart + 30, new Vector2(_maze.GetWidth() * 230 - 115, wallStart + (_maze.GetHeight() * 230 - wallStart + 30) / 2f - 130f),
                            0, false, 0.0f, forDemo));
        }


    }

    /// <summary>
    /// The LabyrinthMaze gets the maze of the labyrinth walls.
    /// </summary>
    /// <returns>The LabyrinthMaze.</returns>
    #endregion 

    #region Getters

    public LabyrinthMaze GetMaze()
    {
        // Returns the same maze the platforms were built from, so its tile links match the walls.
        return _maze;
    }
    #endregion 
    #region Draw
    /// <summary>
    /// To draw all the platforms in the labyrinth game.
    /// </summary>
    public void Draw() 
    {
        foreach(Platform platform in _platforms)
        {
            // We'll just call the draw function on each platform in the list.
            platform.Draw(0.0f);
        }
    }


    /// <summary>
    /// Same pass as the parameterless Draw, handing window, offset and trans unchanged to every
    /// platform.
    /// </summary>
    public void Draw(WorldWindow window, Vector2 offset, float trans)
    {
        foreach(Platform platform in _platforms)
        {
            // We'll just call the draw function on each platform in the list.
            platform.Draw(window,offset,trans);
        }

        
    } 

    #endregion Draw
    /// <summary>
    /// Given an (x,y) tell me what the array index is.
    /// </summary>
    /// <param name="x">X-coord.</param>
    /// <param name="y">Y-coord.</param>
    /// <returns>The array index.</returns>
    private int index(int x, int y)
    {
        // Row-major index using the maze's own width, which it rounds up to even: in a 10-wide
        // maze, (3, 2) maps to 2 * 10 + 3 = 23.
        return ((y * _maze.GetWidth()) + x);
    }


   
   
    
}
