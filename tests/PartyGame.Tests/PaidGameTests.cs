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
        return "pad " + Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.One).IsConnected + " " + Microsoft.Xna.Framework.Input.GamePad.GetState(PlayerIndex.One).Buttons.A + " " + Keyboard.GetState().IsKeyDown(Keys.Z) + "; screens " + string.Join(",", Environment.GetGames().GetGames().Select(g => g.gameTitle)) +
            "; demo " + (Environment.GetCurrentDemo() == null ? "none" : Environment.GetCurrentDemo().gameTitle + " " + Environment.GetCurrentDemo().OptionsIndex) +
            "; players " + string.Join(",", Players().Select(p => (p.IsBot ? "bot" : "human") + (p.IsReady ? "+" : "-") + p.Score));
    }

    private static List<Player> Players() { return Environment.GetPlayers(false).GetPlayers(); }

    private static GameTitle Top() { return Environment.GetGames().GetGames().Last().gameTitle; }

    /// <summary>Pad One joins and hosts a party, fills it with androids up to the given count,
    /// queues the game with its option and gets ready; ends when the game has started.</summary>
    private static IEnumerable StartFromLobby(GameTitle title, int option, int players)
    {
        while (!Players().Any(p => !p.IsBot))
            yield return Press(Keys.Z, Buttons.A);
        yield return Press(Keys.Z, Buttons.A);
        yield return GameRun.Until(() => Top() == GameTitle.PartyScreen && Players().Count > 1);
        while (Players().Count < players)
        {
            yield return Press(Keys.S, Buttons.Y);
            for (int i = 0; i < 20; i++) yield return null;
        }
        while (Environment.GetCurrentDemo().gameTitle != title)
        {
            yield return Press(Keys.Right, Buttons.DPadRight);
            for (int i = 0; i < 40; i++) yield return null;
        }
        while (Environment.GetCurrentDemo().OptionsIndex != option)
        {
            yield return Press(Keys.Down, Buttons.DPadDown);
            for (int i = 0; i < 20; i++) yield return null;
        }
        yield return Press(Keys.Z, Buttons.A);
        yield return GameRun.Until(() => Environment.GetGames().GetMostRecentGameTitle() == title);
    }

    /// <summary>Holds a key until pad One reports its button down, then lets go until it reports it up: under load
    /// the game may run several Updates between two polls of the pads.</summary>
    private static IEnumerable Press(Keys key, Buttons button)
    {
        List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        held.Add(key);
        yield return GameRun.Until(() => GamePad.GetState(PlayerIndex.One).IsButtonDown(button));
        for (int i = 0; i < 3; i++) yield return null;
        held.Remove(key);
        yield return GameRun.Until(() => GamePad.GetState(PlayerIndex.One).IsButtonUp(button));
        for (int i = 0; i < 20; i++) yield return null;
    }

    private static IEnumerable BackToTitle()
    {
        Environment.GetGames().GoToTitleScreen();
        yield return null;
    }

    [Fact]
    public void GravitationWithBotsIsPlayedFromTheLobbyToGameOver()
    {
        DateTime start = DateTime.Now;
        PlayPaid(Script, 120);

        IEnumerable Script()
        {
            yield return StartFromLobby(GameTitle.Gravitation, 0, 4);
            Gravitation game = (Gravitation)Environment.GetGames().GetMostRecentGame();
            yield return GameRun.Until(() => game.GetBallContainer().GetBalls().Any(b => b.player == null));
            yield return GameRun.Until(() => Top() == GameTitle.GameOverScreen);
            Assert.Single(Players(), p => p.Score >= 1);
            yield return BackToTitle();
        }
    }

    [Fact]
    public void LabyrinthWithBotsIsPlayedFromTheLobbyToGameOver()
    {
        PlayPaid(Script, 150);

        IEnumerable Script()
        {
            yield return StartFromLobby(GameTitle.Labyrinth, 0, 4);
            Labyrinth game = (Labyrinth)Environment.GetGames().GetMostRecentGame();
            yield return GameRun.Until(() => game.IsDoneLoading);
            Assert.Equal(14, game.GetMaze().GetWidth());
            yield return GameRun.Until(() => Top() == GameTitle.GameOverScreen);
            Assert.Equal(new[] { 4, 3, 2 }, Players().Where(p => p.IsBot).Select(p => p.Score).OrderByDescending(s => s));
            yield return BackToTitle();
        }
    }
}
