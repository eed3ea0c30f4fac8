using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

public class SystemLinkTests
{
    private const string Port = "41050";

    /// <summary>
    /// The game this process runs hosts a party and starts the game from its lobby; what
    /// GameStatePacketManager and the world's packet write is read back through
    /// GameStatePacketManager.Read after the balls were moved away: every ball with a player is back
    /// where the host wrote it, and the reader took every byte (player records and world fields
    /// agree on their sizes).
    /// </summary>
    [Theory]
    [InlineData(GameTitle.Falldown)]
    [InlineData(GameTitle.Annex)]
    [InlineData(GameTitle.Gravitation)]
    [InlineData(GameTitle.Labyrinth)]
    public void WhatTheHostWritesIsReadBackIntoTheWorld(GameTitle title)
    {
        FieldInfo trial = typeof(Guide).GetField("isTrialMode", BindingFlags.NonPublic | BindingFlags.Static);
        string port = System.Environment.GetEnvironmentVariable("PARTYGAME_NET_PORT");
        System.Environment.SetEnvironmentVariable("PARTYGAME_NET_PORT", Port);
        trial.SetValue(null, false);
        try
        {
            GameRun.Play(Script, 60);
        }
        finally
        {
            trial.SetValue(null, true);
            System.Environment.SetEnvironmentVariable("PARTYGAME_NET_PORT", port);
        }

        IEnumerable Script()
        {
            Environment.KillNetworkSession();
            // Pad One's A joins the player, the next one picks Host Party.
            yield return GameRun.Tap(Keys.Z);
            yield return GameRun.Until(() => Environment.GetPlayers().GetPlayers().Any(p => !p.IsBot));
            yield return TimeSpan.FromSeconds(1.5);
            yield return GameRun.Tap(Keys.Z);
            yield return GameRun.Until(() => Environment.GetGames().GetGames().Last().gameTitle == GameTitle.PartyScreen
                && Environment.GetNetworkSession() != null && Environment.GetNetworkSession().IsHost);
            // The lobby's first bot comes after 1.8 seconds; the game needs two players.
            yield return GameRun.Until(() => Environment.GetPlayers().GetPlayers().Count == 2);
            ((PartyScreen)Environment.GetGames().GetGames().Last()).QueuedGame = title;
            Player host = Environment.GetPlayers().GetPlayers().First(p => !p.IsBot);
            yield return GameRun.TapUntil(Keys.Z, () => host.IsReady);
            yield return GameRun.Until(() => Environment.GetGames().GetGames().Any(g => g.gameTitle == title)
                && Environment.GetGames().GetMostRecentGameTitle() != GameTitle.PartyScreen);
            GameWorld world = Environment.GetGames().GetGames().First(g => g.gameTitle == title);
            if (world is Labyrinth)
                yield return GameRun.Until(() => ((Labyrinth)world).IsDoneLoading);
            yield return TimeSpan.FromSeconds(1);

            List<Ball> balls = Balls(world).Where(b => b.player != null).ToList();
            Assert.Equal(2, balls.Count);
            List<Vector2> written = balls.Select(b => b.body.position).ToList();
            PacketWriter writer = new PacketWriter();
            GameStatePacketManager.Write(writer);
            writer.Flush();
            byte[] packet = ((MemoryStream)writer.BaseStream).ToArray();

            foreach (Ball ball in balls)
                ball.body.Position = ball.body.position + new Vector2(37, 23);
            PacketReader reader = new PacketReader();
            reader.BaseStream.Write(packet, 0, packet.Length);
            reader.BaseStream.Position = 0;
            GameStatePacketManager.Read(reader);

            Assert.Equal(packet.Length, reader.BaseStream.Position);
            for (int i = 0; i < balls.Count; i++)
            {
                // Gravitation and Labyrinth send whole numbers.
                Assert.InRange(Vector2.Distance(written[i], balls[i].body.position), 0, 1.5f);
            }
            Environment.GetGames().GoToTitleScreen();
            yield return GameRun.Until(() => Environment.GetGames().GetMostRecentGameTitle() == GameTitle.TitleScreen);
        }
    }

    /// <summary>
    /// With a second profile signed in (pad Two), Host Party from pad One gives pad One's player
    /// and, as for a lone player, one Android; pad Two has no player until its Start, and then
    /// keeps it.
    /// </summary>
    [Fact]
    public void HostingWithASecondProfileSignedInGivesTheLonePlayerAnAndroid()
    {
        string port = System.Environment.GetEnvironmentVariable("PARTYGAME_NET_PORT");
        string gamertags = System.Environment.GetEnvironmentVariable("PARTYGAME_GAMERTAG");
        IList signedIn = (IList)typeof(Gamer).GetField("signedIn", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        System.Environment.SetEnvironmentVariable("PARTYGAME_NET_PORT", Port);
        try
        {
            GameRun.Play(Script, 60);
        }
        finally
        {
            while (signedIn.Count > 1)
                signedIn.RemoveAt(signedIn.Count - 1);
            System.Environment.SetEnvironmentVariable("PARTYGAME_GAMERTAG", gamertags);
            System.Environment.SetEnvironmentVariable("PARTYGAME_NET_PORT", port);
        }

        IEnumerable Script()
        {
            List<Player> players = Environment.GetPlayers().GetPlayers();
            System.Environment.SetEnvironmentVariable("PARTYGAME_GAMERTAG", Gamer.SignedInGamers[0].Gamertag + ",Second");
            Guide.ShowSignIn(4, false);
            Assert.Equal(2, Gamer.SignedInGamers.Count);
            yield return GameRun.Tap(Keys.Z);
            yield return GameRun.Until(() => Environment.GetGames().GetGames().Last().gameTitle == GameTitle.PartyScreen
                && Environment.GetNetworkSession() != null);
            yield return TimeSpan.FromSeconds(2.5);
            Assert.Equal(2, players.Count);
            Assert.Equal(PlayerIndex.One, players.Single(p => !p.IsBot).GetController().playerIndex);
            Assert.Single(players, p => p.IsBot);
            yield return GameRun.TapUntil(Keys.Space, () => players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two));
            yield return TimeSpan.FromSeconds(6);
            Assert.Contains(players, p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two);
            Environment.GetGames().GoToTitleScreen();
            yield return GameRun.Until(() => Environment.GetGames().GetMostRecentGameTitle() == GameTitle.TitleScreen);
        }
    }

    private static IEnumerable<Ball> Balls(GameWorld world)
    {
        if (world is Falldown) return ((Falldown)world).GetBallContainer().GetBalls();
        if (world is Annex) return ((Annex)world).GetBallContainer().GetBalls();
        if (world is Gravitation) return ((Gravitation)world).GetBallContainer().GetBalls().Cast<Ball>();
        return ((Labyrinth)world).GetBallContainer().GetBalls();
    }

    /// <summary>
    /// A second copy of the game, started as its own process with its own gamertag, hosts a party
    /// (its pad One's A, sent by xdotool). This game's Join Party finds and joins it; the host's
    /// game state lists both gamers here. Ready here goes to the host only in this copy's player
    /// record: the host starts Falldown when both are ready, and this copy follows into it.
    /// </summary>
    [Fact]
    public void JoinPartyJoinsAnotherCopysPartyAndTheHostStartsTheGameWhenTheClientIsReady()
    {
        string port = System.Environment.GetEnvironmentVariable("PARTYGAME_NET_PORT");
        System.Environment.SetEnvironmentVariable("PARTYGAME_NET_PORT", Port);
        string dll = typeof(Environment).Assembly.Location;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + dll + "\"");
        start.UseShellExecute = false;
        start.WorkingDirectory = Path.GetDirectoryName(dll);
        start.Environment["PARTYGAME_GAMERTAG"] = "Far";
        start.Environment["PARTYGAME_NET_PORT"] = Port;
        start.Environment["ALSOFT_DRIVERS"] = "null";
        Process host = Process.Start(start);
        try
        {
            string window = null;
            for (int i = 0; i < 60 && string.IsNullOrEmpty(window); i++)
            {
                Thread.Sleep(500);
                window = Run("xdotool", "search", "--pid", host.Id.ToString()).Split('\n')[0].Trim();
            }
            Assert.False(string.IsNullOrEmpty(window), "the second copy opened no window");
            // Its first A both signs pad One's player in and picks Host Party; it hosts on the first port.
            string listener = "pid=" + host.Id + ",";
            for (int i = 0; i < 10 && !Run("ss", "-ulnpH", "sport = :" + Port).Contains(listener); i++)
            {
                PressA(window).WaitForExit();
                Thread.Sleep(5000);
            }
            Assert.Contains(listener, Run("ss", "-ulnpH", "sport = :" + Port));

            // The pads follow the keyboard of the focused window only.
            Run("xdotool", "search", "--pid", System.Environment.ProcessId.ToString(), "windowfocus", "--sync");
            GameRun.Play(Script, 60);

            bool Started() { return Environment.GetGames().GetGames().Any(g => g.gameTitle == GameTitle.Falldown); }

            IEnumerable Script()
            {
                Environment.KillNetworkSession();
                yield return GameRun.Tap(Keys.Enter);
                yield return GameRun.Until(() => Environment.GetPlayers().GetPlayers().Any(p => !p.IsBot));
                Player me = Environment.GetPlayers().GetPlayers()[0];
                yield return TimeSpan.FromSeconds(1.5);
                yield return GameRun.Act(me, Controls.SelectionDown);
                yield return GameRun.Act(me, Controls.Select);
                me.GetController().Puppet = false;
                yield return GameRun.Until(() => Environment.GetNetworkSession() != null && !Environment.GetNetworkSession().IsHost
                    && Environment.GetGames().GetGames().Last().gameTitle == GameTitle.PartyScreen
                    && Environment.GetPlayers().GetPlayers().Any(p => !p.IsBot && p.GetGamer().Gamertag == "Far"));
                yield return TimeSpan.FromSeconds(1);
                Assert.Contains(me, Environment.GetPlayers().GetPlayers());
                Assert.Equal(2, Environment.GetNetworkSession().AllGamers.Count);

                yield return GameRun.TapUntil(Keys.Z, () => me.IsReady);
                // Under load the second copy may miss a short press; it presses again until the game starts.
                for (int i = 0; i < 5 && !Started(); i++)
                {
                    PressA(window);
                    DateTime until = DateTime.Now.AddSeconds(8);
                    yield return GameRun.Until(() => Started() || DateTime.Now > until);
                }
                yield return GameRun.Until(Started);
                Falldown falldown = (Falldown)Environment.GetGames().GetGames().First(g => g.gameTitle == GameTitle.Falldown);
                Assert.Equal(Environment.GetPlayers().GetPlayers().Count, falldown.GetBallContainer().GetBalls().Count(b => b.player != null));
                Environment.GetGames().GoToTitleScreen();
                yield return GameRun.Until(() => Environment.GetGames().GetMostRecentGameTitle() == GameTitle.TitleScreen);
            }
        }
        finally
        {
            if (!host.HasExited)
                host.Kill();
            host.WaitForExit(10000);
            System.Environment.SetEnvironmentVariable("PARTYGAME_NET_PORT", port);
        }
    }

    /// <summary>Holds the second copy's pad One A (its key Z) for a tenth of a second.</summary>
    private static Process PressA(string window)
    {
        return Process.Start("xdotool", new[] { "windowfocus", "--sync", window, "keydown", "z", "sleep", "0.1", "keyup", "z" });
    }

    private static string Run(string file, params string[] arguments)
    {
        ProcessStartInfo info = new ProcessStartInfo(file, arguments);
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        using (Process process = Process.Start(info))
        {
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
