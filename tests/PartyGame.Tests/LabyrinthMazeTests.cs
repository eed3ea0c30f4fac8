/*
 * Builds a LabyrinthMaze and LabyrinthWalls from a seeded Random, so each case repeats exactly,
 * with no game running. It checks that odd sizes round up to even and that each tile but the exit
 * has a neighbour with a higher Values[4]. It also checks that walls stand exactly on the edges
 * the maze closes, reading private fields of the walls and platforms by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FarseerGames.FarseerPhysics;
using Microsoft.Xna.Framework;
using Xunit;

public class LabyrinthMazeTests
{
    [Theory]
    [InlineData(14, 14, 1)]
    [InlineData(7, 5, 2)]
    [InlineData(14, 14, 12)]
    public void EveryTileLeadsUphillToTheExitOfAnEvenSizedMaze(int width, int height, int seed)
    {
        LabyrinthMaze maze = new LabyrinthMaze(width, height, new Random(seed));

        // Odd sizes round up to even: 7 by 5 gives 8 by 6, while 14 by 14 stays as it is.
        Assert.Equal(width + width % 2, maze.GetWidth());
        Assert.Equal(height + height % 2, maze.GetHeight());
        LabyrinthTile[] tiles = maze.GetTiles();
        LabyrinthTile exit = tiles[maze.GoalIndex];
        Assert.Equal(0, exit.Values[4]);
        // The exit must list itself among its own four neighbours.
        Assert.Contains(exit, new[] { exit.Up, exit.Down, exit.Left, exit.Right });
        foreach (LabyrinthTile tile in tiles.Where(t => t != exit))
        {
            // Max throws on a tile whose four neighbours are all null, and that fails the case
            // too.
            int best = new[] { tile.Up, tile.Down, tile.Left, tile.Right }.Where(n => n != null).Max(n => n.Values[4]);
            Assert.True(best > tile.Values[4], "a tile without a neighbour nearer the exit");
        }
    }

    /// <summary>A wall stands on every edge the maze closes and on no passage it opens, also when
    /// the maze rounds an odd width up.</summary>
    [Fact]
    public void WallsMatchTheMazeOfAnOddSizedLabyrinth()
    {
        LabyrinthWalls walls = new LabyrinthWalls(new PhysicsSimulator(Vector2.Zero), 7, 5, new Random(3), true);
        LabyrinthMaze maze = walls.GetMaze();
        List<Platform> platforms = (List<Platform>)Field(walls, "_platforms");
        // A point counts as walled when it lies inside some platform's rectangle, which reaches
        // half its private _width and _height to each side of its body's position.
        Func<float, float, bool> walled = (x, y) => platforms.Any(p =>
            Math.Abs(x - p.GetBody().position.X) < (float)Field(p, "_width") / 2 && Math.Abs(y - p.GetBody().position.Y) < (float)Field(p, "_height") / 2);
        for (int y = 0; y < maze.GetHeight(); y++)
            for (int x = 0; x < maze.GetWidth(); x++)
            {
                LabyrinthTile tile = maze.GetTiles()[y * maze.GetWidth() + x];
                // Tile centres are taken to be 230 apart, so these two points are the midpoints of
                // a tile's upper and left edges.
                Assert.Equal(tile.Up == null, walled(x * 230, y * 230 - 115));
                Assert.Equal(tile.Left == null, walled(x * 230 - 115, y * 230));
                // Lower and right edges are checked only on the last row and column; inside the
                // maze they are the next tile's upper and left edges, which are already checked.
                if (y == maze.GetHeight() - 1)
                    Assert.Equal(tile.Down == null, walled(x * 230, y * 230 + 115));
                if (x == maze.GetWidth() - 1)
                    Assert.Equal(tile.Right == null, walled(x * 230 + 115, y * 230));
            }
    }

    private static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }
}
