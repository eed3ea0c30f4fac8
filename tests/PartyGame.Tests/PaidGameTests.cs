// Gravitation and Labyrinth, which only a paid game plays in full: each test sets the Guide to paid
// (its private static isTrialMode) for its run and back to trial in a finally.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class PaidGameTests
{
    private static void PlayPaid(Func<IEnumerable> script, double timeoutSeconds)
    {
        FieldInfo trial = typeof(Guide).GetField("isTrialMode", BindingFlags.NonPublic | BindingFlags.Static);
        trial.SetValue(null, false);
        try
        {
            GameRun.Play(script, timeoutSeconds);
        }
        catch (TimeoutException e)
        {
            throw new TimeoutException(e.Message + "; " + State(), e);
        }
        finally
        {
            trial.SetValue(null, true);
        }
    }

    private static string State()
    {
        return _stage + "; screens " + string.Join(",", Environment.GetGames().GetGames().Select(g => g.gameTitle)) +
            "; demo " + (Environment.GetCurrentDemo() == null ? "none" : Environment.GetCurrentDemo().gameTitle + " " + Environment.GetCurrentDemo().OptionsIndex) +
            "; players " + string.Join(",", Players().Select(p => (p.IsBot ? "bot" : "human") + (p.IsReady ? "+" : "-") + p.Score));
    }

    private static string _stage = "";

    private static List<Player> Players() { return Environment.GetPlayers(false).GetPlayers(); }

    private static GameTitle Top() { return Environment.GetGames().GetGames().Last().gameTitle; }

    /// <summary>Pad One joins and hosts a party, fills it with androids up to the given count,
    /// queues the game with its option and gets ready; ends when the game has started.</summary>
    private static IEnumerable StartFromLobby(GameTitle title, int option, int players)
    {
        while (!Players().Any(p => !p.IsBot))
            yield return GameRun.Tap(Keys.Z);
        _stage = "joined";
        yield return GameRun.Tap(Keys.Z);
        yield return GameRun.Until(() => Top() == GameTitle.PartyScreen && Players().Count > 1);
        while (Players().Count < players)
        {
            yield return GameRun.Tap(Keys.S);
            for (int i = 0; i < 20; i++) yield return null;
        }
        while (Environment.GetCurrentDemo().gameTitle != title)
        {
            yield return GameRun.Tap(Keys.Right);
            for (int i = 0; i < 40; i++) yield return null;
        }
        while (Environment.GetCurrentDemo().OptionsIndex != option)
        {
            yield return GameRun.Tap(Keys.Down);
            for (int i = 0; i < 20; i++) yield return null;
        }
        yield return GameRun.Tap(Keys.Z);
        yield return GameRun.Until(() => Environment.GetGames().GetMostRecentGameTitle() == title);
    }

    /// <summary>Leaves the game for the title screen with the screen shared again, as the party
    /// screen leaves it, so the next test's player joins full screen.</summary>
    private static IEnumerable BackToTitle()
    {
        Environment.GetPlayers(false).SharedScreen = true;
        Environment.GetGames().GoToTitleScreen();
        yield return null;
    }

    /// <summary>Pad One's player against one android, one round to win: neutral balls come 2.5 s
    /// apart, pad One steers into one and is eliminated, the android alone alive takes the round,
    /// pad One respawns, and the android's one round wins the game.</summary>
    [Fact]
    public void GravitationWithBotsIsPlayedFromTheLobbyToGameOver()
    {
        PlayPaid(Script, 90);

        IEnumerable Script()
        {
            yield return StartFromLobby(GameTitle.Gravitation, 0, 2);
            Gravitation game = (Gravitation)Environment.GetGames().GetMostRecentGame();
            Player one = Players().Single(p => !p.IsBot), bot = Players().Single(p => p.IsBot);
            GravitationBall mine = game.GetBallContainer().GetBall(one);
            Func<IEnumerable<GravitationBall>> neutral = () => game.GetBallContainer().GetBalls().Where(b => b.player == null);
            yield return GameRun.Until(() => neutral().Count() == 1);
            long first = GameClock.Now;
            yield return GameRun.Until(() => neutral().Count() == 2);
            Assert.InRange(GameClock.Now - first, 25000000, 30000000);
            one.GetController().Puppet = true;
            while (bot.Score == 0 && one.Score == 0)
            {
                Vector2 toward = neutral().OrderBy(b => Vector2.DistanceSquared(b.body.position, mine.body.position)).First().body.position - mine.body.position;
                toward.Normalize();
                one.GetController().Packet = ((uint)(128 + 127 * toward.X) << 8) | (uint)(128 + 127 * toward.Y);
                yield return null;
            }
            one.GetController().Packet = Controls.Rest;
            Assert.Equal(1, bot.Score);
            Assert.True(mine.Alive);
            Assert.Empty(neutral());
            yield return GameRun.Until(() => Top() == GameTitle.GameOverScreen);
            Assert.Equal(0, one.Score);
            one.GetController().Puppet = false;
            yield return BackToTitle();
        }
    }

    /// <summary>A neutral ball set beside pad One's resting ball: one closer than the two radii
    /// (45 + 45) eliminates it, one just beyond does not.</summary>
    [Theory]
    [InlineData(85f, false)]
    [InlineData(95f, true)]
    public void GravitationEliminatesAPlayerBallOnlyWhenANeutralBallTouchesIt(float distance, bool survives)
    {
        PlayPaid(Script, 60);

        IEnumerable Script()
        {
            yield return StartFromLobby(GameTitle.Gravitation, 0, 2);
            Gravitation game = (Gravitation)Environment.GetGames().GetMostRecentGame();
            Player one = Players().Single(p => !p.IsBot);
            one.GetController().Puppet = true;
            one.GetController().Packet = Controls.Rest;
            GravitationBall mine = game.GetBallContainer().GetBall(one);
            yield return GameRun.Until(() => game.GetBallContainer().GetBalls().Any(b => b.player == null));
            GravitationBall grey = game.GetBallContainer().GetBalls().First(b => b.player == null);
            Vector2 inward = new Vector2(960, 600) - mine.body.position;
            inward.Normalize();
            grey.body.position = mine.body.position + distance * inward;
            grey.body.LinearVelocity = mine.body.LinearVelocity;
            yield return null;
            Assert.Equal(survives, mine.Alive);
            one.GetController().Puppet = false;
            yield return BackToTitle();
        }
    }

    /// <summary>Pad One's player, who does not move, and three androids in a Small maze: the walls
    /// load with the progress bar and fade in, no ball crosses a wall from one cell to the next,
    /// the androids finish 4, 3, 2 in order, the last player gets 15 s, then the game is over.</summary>
    [Fact]
    public void LabyrinthWithBotsIsPlayedFromTheLobbyToGameOver()
    {
        PlayPaid(Script, 150);

        IEnumerable Script()
        {
            yield return StartFromLobby(GameTitle.Labyrinth, 0, 4);
            Labyrinth game = (Labyrinth)Environment.GetGames().GetMostRecentGame();
            yield return GameRun.Until(() => game.IsDoneLoading);
            Assert.Equal(1f, LabyrinthProgressBar.GetPercentage());
            LabyrinthMaze maze = game.GetMaze();
            Assert.Equal(14, maze.GetWidth());
            Assert.True(game.Transparency.Value < 1f);
            yield return GameRun.Until(() => game.Transparency.Value == 1f);
            Dictionary<Ball, LabyrinthTile> cells = new Dictionary<Ball, LabyrinthTile>();
            while (game.CountDownTimer == long.MaxValue)
            {
                foreach (Ball ball in game.GetBallContainer().GetBalls())
                {
                    int x = (int)Math.Round(ball.body.position.X / 230), y = (int)Math.Round(ball.body.position.Y / 230);
                    if (x < 0 || y < 0 || x >= maze.GetWidth() || y >= maze.GetHeight())
                        continue;
                    LabyrinthTile cell = maze.GetTiles()[y * maze.GetWidth() + x], was;
                    if (cells.TryGetValue(ball, out was) && was != cell)
                        Assert.True(Neighbours(was).Contains(cell) || Neighbours(was).Any(n => Neighbours(n).Contains(cell)), "a ball went through a wall");
                    cells[ball] = cell;
                }
                yield return null;
            }
            Player one = Players().Single(p => !p.IsBot);
            List<Player> bots = Players().Where(p => p.IsBot).OrderBy(p => game.Times[Players().IndexOf(p)]).ToList();
            Assert.Equal(new[] { 4, 3, 2 }, bots.Select(p => p.Score));
            Assert.Equal(0, one.Score);
            Assert.Equal(game.Times[Players().IndexOf(bots[2])] + 150000000, game.CountDownTimer);
            yield return GameRun.Until(() => Top() == GameTitle.GameOverScreen);
            Assert.True(GameClock.Now > game.CountDownTimer);
            yield return BackToTitle();
        }
    }

    private static IEnumerable<LabyrinthTile> Neighbours(LabyrinthTile tile)
    {
        return new[] { tile.Up, tile.Down, tile.Left, tile.Right }.Where(n => n != null);
    }
}
