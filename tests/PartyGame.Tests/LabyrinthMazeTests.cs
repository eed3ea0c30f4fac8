using System;
using System.Linq;
using Xunit;

public class LabyrinthMazeTests
{
    [Theory]
    [InlineData(14, 14, 1)]
    [InlineData(7, 5, 2)]
    public void EveryTileLeadsUphillToTheExitOfAnEvenSizedMaze(int width, int height, int seed)
    {
        LabyrinthMaze maze = new LabyrinthMaze(width, height, new Random(seed));

        Assert.Equal(width + width % 2, maze.GetWidth());
        Assert.Equal(height + height % 2, maze.GetHeight());
        LabyrinthTile[] tiles = maze.GetTiles();
        LabyrinthTile exit = tiles[maze.GoalIndex];
        Assert.Equal(0, exit.Values[4]);
        Assert.Contains(exit, new[] { exit.Up, exit.Down, exit.Left, exit.Right });
        foreach (LabyrinthTile tile in tiles.Where(t => t != exit))
        {
            int best = new[] { tile.Up, tile.Down, tile.Left, tile.Right }.Where(n => n != null).Max(n => n.Values[4]);
            Assert.True(best > tile.Values[4], "a tile without a neighbour nearer the exit");
        }
    }
}
