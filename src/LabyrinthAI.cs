/*
 * Picks a steering target for a bot in the Labyrinth. LabyrinthMaze scores every tile in five
 * slots by walking outward from a start tile: the start scores 0 and each other tile scores less
 * than the open neighbour the walk reached it from, so stepping to the best-scored open neighbour
 * always leads back to the start by a shortest way. Slot 4 starts at the exit, slots 0 to 3 at
 * random tiles. A bot first climbs the slot of its ball's index to that random tile, so the bots
 * spread through the maze instead of all racing down the shortest way, and then climbs slot 4 to
 * the exit and out through its open border. LabyrinthAIObject keeps that progress for one bot;
 * Labyrinth gives every bot a new one with each maze. It also sets the bot's update interval from
 * its difficulty.
 */
using System;
using Microsoft.Xna.Framework;

/// <summary>
/// One bot's progress through one maze, kept in BotPlayer.AIObject.
/// </summary>
class LabyrinthAIObject
{
    /// <summary>
    /// Value slot being climbed: the ball's own detour slot 0 to 3 first, then 4 for the exit. -1
    /// until the first GetTarget picks the detour slot.
    /// </summary>
    public int Slot { get; set; }
    /// <summary>
    /// Tile the ball was on at the last GetTarget, and the GameClock time it arrived there; a ball
    /// that stays on one tile too long is taken to be blocked.
    /// </summary>
    public int LastTile { get; set; }
    public long LastTileTime { get; set; }
    /// <summary>
    /// A blocked bot heading for the exit backs into this tile until BackOffUntil.
    /// </summary>
    public int BackOffTile { get; set; }
    public long BackOffUntil { get; set; }

    public LabyrinthAIObject()
    {
        Slot = -1;
        LastTile = -1;
        LastTileTime = 0;
        BackOffTile = -1;
        BackOffUntil = 0;
    }
}

class LabyrinthAI
{
    /// <summary>
    /// Cells are 230 units apart; tile (x, y) is centred at (x * 230, y * 230).
    /// </summary>
    private const float TileSize = 230f;
    /// <summary>
    /// Walls are 30 thick on the cell edges, so an opening leaves 200 units and a ball of radius
    /// 55 passes cleanly only within 45 of the opening's middle.
    /// </summary>
    private const float Tolerance = 40f;
    /// <summary>
    /// 3 s of GameClock ticks on one tile before the bot counts itself blocked, and 1 s of backing
    /// off.
    /// </summary>
    private const long StuckTime = 30000000;
    private const long BackOffTime = 10000000;

    public static Vector2 GetTarget(Labyrinth gameWorld, BotPlayer bot)
    {
        // 100k ticks per difficulty, as for Gravitation: the way is planned again every few
        // frames, so a turn is taken as soon as the ball enters a new tile.
        bot.SetUpdateLength((long)(100000 / bot.Difficulty));

        if (bot.ball == null)
            return Vector2.Zero;
        // Until the loader thread has built the maze and placed the balls, bot.ball may still be
        // a ball of the previous world.
        if (gameWorld == null || !gameWorld.IsDoneLoading || gameWorld.GetMaze() == null ||
            !gameWorld.GetBallContainer().GetBalls().Contains(bot.ball))
            return bot.ball.body.position;

        LabyrinthAIObject state = bot.AIObject as LabyrinthAIObject;
        if (state == null)
        {
            // A bot that joined after the maze was built has no state yet.
            state = new LabyrinthAIObject();
            bot.AIObject = state;
        }

        LabyrinthMaze maze = gameWorld.GetMaze();
        Vector2 position = bot.ball.body.position;

        // The nearest cell centre, clamped to the grid, so a ball that has left through the exit
        // still maps to the exit tile.
        int x = (int)MathHelper.Clamp((float)Math.Round(position.X / TileSize), 0, maze.GetWidth() - 1);
        int y = (int)MathHelper.Clamp((float)Math.Round(position.Y / TileSize), 0, maze.GetHeight() - 1);
        int current = y * maze.GetWidth() + x;
        LabyrinthTile tile = maze.GetTiles()[current];

        if (state.Slot == -1)
        {
            int ballIndex = gameWorld.GetBallContainer().GetBalls().IndexOf(bot.ball);
            state.Slot = (ballIndex >= 0 && ballIndex < 4) ? ballIndex : 4;
        }
        // Once only bots are left in play nobody waits on them, so every bot takes the short way.
        if (AIManager.OnlyAIRemaining && !gameWorld.IsDemo())
            state.Slot = 4;
        // The detour ends on the tile its walk started from, the only one scored 0.
        if (state.Slot != 4 && tile.Values[state.Slot] == 0)
            state.Slot = 4;

        // A finished ball parks two cells beyond the exit, clear of the balls still coming out.
        if (bot.Score != 0)
            return Steer(bot, maze, maze.GoalIndex, ExitDirection(maze.GetTiles()[maze.GoalIndex]), 2f);

        if (current != state.LastTile)
        {
            state.LastTile = current;
            state.LastTileTime = GameClock.Now;
        }
        else if (GameClock.Now - state.LastTileTime > StuckTime)
        {
            // Passages are one ball wide, so two balls going opposite ways block each other. A
            // detouring bot gives up its detour, which turns it the exit's way; a bot already
            // heading for the exit backs into another open neighbour for a moment.
            if (state.Slot != 4)
                state.Slot = 4;
            else
            {
                int best = BestNeighbour(maze, current, 4);
                int count = 0;
                int[] others = new int[4];
                for (int direction = 0; direction < 4; direction++)
                {
                    int neighbour = Neighbour(maze, current, direction);
                    if (neighbour != -1 && neighbour != best)
                        others[count++] = direction;
                }
                if (count > 0)
                {
                    state.BackOffTile = Neighbour(maze, current, others[gameWorld.random.Next(count)]);
                    state.BackOffUntil = GameClock.Now + BackOffTime;
                }
            }
            state.LastTileTime = GameClock.Now;
        }

        if (GameClock.Now < state.BackOffUntil)
        {
            if (current == state.BackOffTile)
                return Steer(bot, maze, current, Vector2.Zero, 0f);
            for (int direction = 0; direction < 4; direction++)
                if (Neighbour(maze, current, direction) == state.BackOffTile)
                    return Steer(bot, maze, current, Direction(direction), 1f);
        }

        // On the exit tile the way on is out through the border; CheckForWin counts the ball as
        // finished once its centre is its radius plus 130 beyond the edge cells' centres.
        if (state.Slot == 4 && current == maze.GoalIndex)
            return Steer(bot, maze, current, ExitDirection(tile), 2f);

        int next = BestNeighbour(maze, current, state.Slot);
        for (int direction = 0; direction < 4; direction++)
            if (next != -1 && Neighbour(maze, current, direction) == next)
                return Steer(bot, maze, current, Direction(direction), 1f);

        // Only the start of a walk has no better neighbour; stay on it.
        return Steer(bot, maze, current, Vector2.Zero, 0f);
    }

    /// <summary>
    /// Aims cells cells from the centre of tile along direction. While the ball is more than
    /// Tolerance off that line and has not yet crossed the edge, it first aims at the middle of
    /// that edge, so it lines up with the opening instead of catching the wall's corner. The point is moved back by the
    /// way the ball's speed carries it in a quarter of a second, so the ball brakes for a turn
    /// instead of running into the wall beyond it.
    /// </summary>
    private static Vector2 Steer(BotPlayer bot, LabyrinthMaze maze, int tile, Vector2 direction, float cells)
    {
        Vector2 centre = new Vector2(tile % maze.GetWidth(), tile / maze.GetWidth()) * TileSize;
        Vector2 offset = bot.ball.body.position - centre;
        Vector2 side = new Vector2(-direction.Y, direction.X);
        Vector2 aim;

        if (direction == Vector2.Zero || Math.Abs(Vector2.Dot(offset, side)) <= Tolerance ||
            Vector2.Dot(offset, direction) >= TileSize / 2f)
            aim = centre + direction * cells * TileSize;
        else
            aim = centre + direction * TileSize / 2f;

        aim -= bot.ball.body.LinearVelocity * 0.25f;

        // BotPlayer normalizes the way to the target, which must not be zero.
        if (aim == bot.ball.body.position)
            aim.X += 1f;
        return aim;
    }

    /// <summary>
    /// The open neighbour of tile with the highest score in slot, or -1 when none scores higher
    /// than tile itself.
    /// </summary>
    private static int BestNeighbour(LabyrinthMaze maze, int tile, int slot)
    {
        int best = -1;
        int bestValue = maze.GetTiles()[tile].Values[slot];
        for (int direction = 0; direction < 4; direction++)
        {
            int neighbour = Neighbour(maze, tile, direction);
            if (neighbour != -1 && maze.GetTiles()[neighbour].Values[slot] > bestValue)
            {
                bestValue = maze.GetTiles()[neighbour].Values[slot];
                best = neighbour;
            }
        }
        return best;
    }

    /// <summary>
    /// Index of the tile reached through the passage in direction (0 right, 1 down, 2 left, 3 up,
    /// the codes LabyrinthMaze uses), or -1 for a wall. The exit's link to its own tile leads off
    /// the grid and also gives -1.
    /// </summary>
    private static int Neighbour(LabyrinthMaze maze, int tile, int direction)
    {
        LabyrinthTile from = maze.GetTiles()[tile];
        LabyrinthTile link;
        int index;

        switch (direction)
        {
            case 0:
                link = from.Right;
                index = tile + 1;
                break;
            case 1:
                link = from.Down;
                index = tile + maze.GetWidth();
                break;
            case 2:
                link = from.Left;
                index = tile - 1;
                break;
            default:
                link = from.Up;
                index = tile - maze.GetWidth();
                break;
        }

        if (link == null || link == from || index < 0 || index >= maze.GetTiles().Length)
            return -1;
        return index;
    }

    private static Vector2 Direction(int direction)
    {
        switch (direction)
        {
            case 0:
                return Vector2.UnitX;
            case 1:
                return Vector2.UnitY;
            case 2:
                return -Vector2.UnitX;
            default:
                return -Vector2.UnitY;
        }
    }

    /// <summary>
    /// The exit tile links to itself on the side where the border is open.
    /// </summary>
    private static Vector2 ExitDirection(LabyrinthTile exit)
    {
        if (exit.Up == exit)
            return -Vector2.UnitY;
        if (exit.Down == exit)
            return Vector2.UnitY;
        if (exit.Left == exit)
            return -Vector2.UnitX;
        return Vector2.UnitX;
    }
}
