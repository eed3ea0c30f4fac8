// The local party as a person plays it on this machine: the title menu, the lobby, Falldown,
// Annex, pause and game over, with pad One (and pad Two) driven as the network host drives remote
// players (Controller.Puppet and Controller.Packet), or by keys where the screen reads only real pads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

/// <summary>
/// Each fact hands a local iterator to GameRun.Play, which steps it once a frame on the game's
/// thread. The helpers below are iterators too, yielded as steps, so a script reads as a row of
/// presses and waits. All facts share the one running game, so most scripts end back at the title
/// screen, and the two that change volumes put them back in a finally on the calling thread.
/// </summary>
public class LocalPartyTests
{
    /// <summary>
    /// Top, the last entry of the list of game worlds, is read as the screen in front. Games and
    /// Players are read afresh at each use, so they follow screens and players as they come and go.
    /// </summary>
    private static List<GameWorld> Games { get { return Environment.GetGames().GetGames(); } }
    private static GameWorld Top { get { return Games.Last(); } }
    private static List<Player> Players { get { return Environment.GetPlayers().GetPlayers(); } }
    /// <summary>
    /// Single and First throw when no such player exists. A script that reads One before pad One
    /// has joined, or Bot once the bots are gone, therefore fails at once.
    /// </summary>
    private static Player Pad(PlayerIndex index) { return Players.Single(p => !p.IsBot && p.GetController().playerIndex == index); }
    private static Player One { get { return Pad(PlayerIndex.One); } }
    private static Player Bot { get { return Players.First(p => p.IsBot); } }

    /// <summary>
    /// Reads a private field declared on the object's own runtime type. A misspelt name makes
    /// GetField return null, and the call then throws.
    /// </summary>
    private static object Field(object owner, string name)
    {
        return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>Waits until the condition holds, checked once a frame; a minute at most.</summary>
    private static IEnumerable Wait(string what, Func<bool> condition)
    {
        // An iterator's body runs only when GameRun first steps it, so the minute starts when this
        // wait begins, not when Wait is called. GameRun's own deadline for the whole script still
        // applies on top of it.
        DateTime deadline = DateTime.Now.AddSeconds(60);
        // A condition that already holds ends the step without yielding, so it costs no frame.
        while (!condition())
        {
            // The message names the open screens and each player, such as "on TitleScreen,
            // PartyScreen with One, bot puppet", which shows where a run got stuck.
            if (DateTime.Now > deadline)
                throw new TimeoutException("waited in vain for " + what + " (on " + string.Join(", ", Games.Select(g => g.gameTitle))
                    + " with " + string.Join(", ", Players.Select(p => (p.IsBot ? "bot" : p.GetController().playerIndex.ToString()) + (p.GetController().Puppet ? " puppet" : ""))) + ")");
            yield return null;
        }
    }

    private static IEnumerable Frames(int count)
    {
        // Each null is one frame; a count of zero or less yields nothing.
        for (int i = 0; i < count; i++) yield return null;
    }

    /// <summary>Pad One joins at the title with A, which also picks Host Party; the lone player's
    /// companion bot arrives.</summary>
    private static IEnumerable ToLobby()
    {
        yield return Wait("the title, the last test's players gone", () => Top is TitleScreen && Players.Count == 0);
        // Z is pad One's A on the keyboard pads. Tap returns only after the pad has shown the
        // press and then its release.
        yield return GameRun.Tap(Keys.Z);
        yield return Wait("Top is PartyScreen", () => Top is PartyScreen);
        yield return Wait("Players.Count == 2", () => Players.Count == 2);
    }

    /// <summary>Pad One joins at the title with a D-pad press, too short to move the highlight.</summary>
    private static IEnumerable JoinWithoutChoosing()
    {
        yield return Wait("the title, the last test's players gone", () => Top is TitleScreen && Players.Count == 0);
        // Down is pad One's D-pad down. The wait asks for exactly one player, pad One itself.
        yield return GameRun.Tap(Keys.Down);
        yield return Wait("Players.Count == 1", () => Players.Count == 1);
    }

    /// <summary>In the lobby (which takes its host buttons from local pads only), pad Two joins
    /// with Start and pad One sends the bots away with RB and Back.</summary>
    private static IEnumerable PadTwoInsteadOfBots()
    {
        // Space is pad Two's Start.
        yield return GameRun.Tap(Keys.Space);
        yield return Wait("Players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two)", () => Players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two));
        // ToggledIndex marks the lobby's selected slot. A bot in that slot is removed with pad
        // One's Back (Keys.Back); any other player moves the mark on with RB (Keys.W). The loop
        // runs until no bot is left.
        while (Players.Any(p => p.IsBot))
        {
            if (Players[Environment.GetPlayers().ToggledIndex].IsBot)
            {
                // The bot is held by reference, since removing it shifts the slots and the wait
                // must look for that player, not an index.
                Player bot = Players[Environment.GetPlayers().ToggledIndex];
                yield return GameRun.Tap(Keys.Back);
                yield return Wait("!Players.Contains(bot)", () => !Players.Contains(bot));
            }
            else
                yield return GameRun.Tap(Keys.W);
        }
    }

    /// <summary>Queues a minigame with Right and its option with Down (pad One's D-pad).</summary>
    private static IEnumerable Queue(GameTitle title, int option)
    {
        // The cast needs the lobby on top. A title that never comes up as Right cycles the games,
        // or an option that is never reached, keeps tapping until GameRun's deadline.
        PartyScreen lobby = (PartyScreen)Top;
        while (lobby.QueuedGame != title)
            yield return GameRun.Tap(Keys.Right);
        // Down steps OptionsIndex back by one; the lobby fact shows Up adding one and Down undoing
        // it.
        while (Environment.GetCurrentDemo().OptionsIndex != option)
            yield return GameRun.Tap(Keys.Down);
    }

    /// <summary>Every human presses A; then waits out the countdown over the new game.</summary>
    private static IEnumerable Start<T>() where T : GameWorld
    {
        // Read once before the taps: N, pad Two's A, is pressed only when pad Two has joined.
        bool two = Players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two);
        yield return GameRun.Tap(Keys.Z);
        if (two) yield return GameRun.Tap(Keys.N);
        // The first wait makes sure the countdown has appeared. Without it, the second wait would
        // pass at once while the lobby was still switching.
        yield return Wait("Games.OfType<T>().Any() && Games.OfType<CountDownScreen>().Any()", () => Games.OfType<T>().Any() && Games.OfType<CountDownScreen>().Any());
        yield return Wait("!Games.OfType<CountDownScreen>().Any()", () => !Games.OfType<CountDownScreen>().Any());
    }

    /// <summary>Drives a player as the network host drives a remote one (whose packets also keep it
    /// alive), for some frames; then hands it back to its pad.</summary>
    private static IEnumerable Hold(Player player, uint bits, int frames)
    {
        // While Puppet is set, the player acts on Packet instead of its pad. With frames of zero,
        // both are set and cleared within the same step.
        player.GetController().Puppet = true;
        player.GetController().Packet = bits;
        for (int i = 0; i < frames; i++)
        {
            player.TTLReset();
            yield return null;
        }
        // The stick goes back to Rest before the pad takes over again. Unlike GameRun.Act, Hold
        // leaves the player no longer a puppet.
        player.GetController().Packet = Controls.Rest;
        player.GetController().Puppet = false;
    }

    /// <summary>One frame of the action bits (the stick at rest unless given), then one at rest.</summary>
    private static IEnumerable Press(Player player, uint bits)
    {
        // The low 16 bits are the stick, with X in the high byte and Y in the low byte, each 0x80
        // at rest. Bits with no stick part get Rest or-ed in, so Press(One, Controls.Select) holds
        // 0x20000 | 0x8080 = 0x28080 for one frame.
        yield return Hold(player, (bits & 0xFFFF) == 0 ? Controls.Rest | bits : bits, 1);
        // On this second frame the pad is back in control, which leaves a gap between two presses
        // in a row.
        yield return null;
    }

    private static void MoveTo(Ball ball, Vector2 position)
    {
        ball.body.position = position;
        // Velocity is zeroed too, so the ball does not carry its old speed into the new place.
        ball.body.LinearVelocity = Vector2.Zero;
    }

    /// <summary>Waits for the game-over menu (it comes 1.2 s per player after the ranking starts).</summary>
    private static IEnumerable GameOverMenu()
    {
        yield return Wait("Top is GameOverScreen", () => Top is GameOverScreen);
        GameOverScreen screen = (GameOverScreen)Top;
        // The menu slides in through the private _menuX value. Its target reaching 1370f is taken
        // as the menu being in place and ready for a press.
        yield return Wait("((tfloat)Field(screen, \"_menuX\")).GetTarget() == 1370f", () => ((tfloat)Field(screen, "_menuX")).GetTarget() == 1370f);
    }

    /// <summary>
    /// Leaves a running minigame without any pad input, for scripts that end mid-game.
    /// </summary>
    private static void ToTitle() { Environment.GetGames().GoToTitleScreen(); }

    [Fact]
    public void TitleOptionsSetMusicAndSoundVolumeAndCreditsAndBackReturn()
    {
        // Set inside Script. If the script fails before reading the volumes, audio stays null and
        // nothing is restored.
        AudioManager audio = null;
        float music = 1f, sound = 1f;
        try
        {
            GameRun.Play(Script);
        }
        finally
        {
            // Runs on the test thread once Play has returned or thrown, and puts back the volumes
            // the game had before the script.
            if (audio != null)
            {
                audio.MusicVolume = music;
                audio.SoundVolume = sound;
            }
        }

        IEnumerable Script()
        {
            audio = Environment.GetAudio();
            music = audio.MusicVolume;
            sound = audio.SoundVolume;
            // Both volumes start at full, so each picker opens at 10 and the values read below are
            // known.
            audio.MusicVolume = 1f;
            audio.SoundVolume = 1f;
            yield return JoinWithoutChoosing();
            TitleScreen title = (TitleScreen)Top;
            Menu main = (Menu)Field(title, "_mainMenu"), options = (Menu)Field(title, "_optionsMenu"), numbers = (Menu)Field(title, "_numbersMenu");
            Assert.Equal(0, main.GetHighlightedIndex());

            // Two steps down and a select open the options menu.
            yield return Press(One, Controls.SelectionDown);
            yield return Press(One, Controls.SelectionDown);
            yield return Press(One, Controls.Select);
            Assert.True(options.Active);
            Assert.False(main.Active);

            yield return Press(One, Controls.Select);          // Music volume: the 0-10 picker at 10
            Assert.True(numbers.Active);
            Assert.Equal(10, numbers.GetHighlightedIndex());
            // In this picker Up lowers the number, 10 to 9 to 8, and the volume is that number
            // over ten: 0.8.
            yield return Press(One, Controls.SelectionUp);
            yield return Press(One, Controls.SelectionUp);
            yield return Press(One, Controls.Select);
            Assert.True(options.Active);
            Assert.Equal(0.8f, audio.MusicVolume, 3);
            // MediaPlayer.Volume follows the music setting, while the sound volume stays at 1.
            Assert.Equal(0.8f, MediaPlayer.Volume, 3);
            Assert.Equal(1f, audio.SoundVolume, 3);

            yield return Press(One, Controls.SelectionDown);   // Sound volume
            yield return Press(One, Controls.Select);
            Assert.Equal(10, numbers.GetHighlightedIndex());
            yield return Press(One, Controls.SelectionUp);
            yield return Press(One, Controls.GoBack);           // B leaves the picker, the value kept
            Assert.True(options.Active);
            // One Up took the picker from 10 to 9, and B keeps that as 0.9.
            Assert.Equal(0.9f, audio.SoundVolume, 3);
            Assert.Equal(0.8f, audio.MusicVolume, 3);

            // The options menu has one more entry before Credits when gameText is enabled, so
            // Credits sits at index 3 then and at index 2 otherwise.
            int credits = Environment.gameText.Enabled ? 3 : 2;
            while (options.GetHighlightedIndex() != credits)
                yield return Press(One, Controls.SelectionDown);
            yield return Press(One, Controls.Select);
            yield return null;
            // The private _creditsOffset value is aimed at 640f once the credits are showing.
            Assert.Equal(640f, ((tfloat)Field(title, "_creditsOffset")).GetTarget());

            yield return Press(One, Controls.SelectionDown);   // Back
            yield return Press(One, Controls.Select);
            Assert.True(main.Active);
            Assert.False(options.Active);
            Assert.Same(title, Top);
            while (main.GetHighlightedIndex() != 0)                   // the title screen stays for the next test
                yield return Press(One, Controls.SelectionUp);
        }
    }

    [Fact]
    public void RecommendAndUnlockReachTheStandInsAndTheGameStaysInTrial()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            yield return JoinWithoutChoosing();
            TitleScreen title = (TitleScreen)Top;
            Menu main = (Menu)Field(title, "_mainMenu");
            Assert.Equal(6, main.GetEntries().Count);
            // Entry 4 reads Unlock Full Game in trial. Entries 3 and 4 are each selected in turn
            // below.
            Assert.Equal(Environment.gameText.Text(Phrase.UnlockFullGame), main.GetEntries()[4].Text);

            for (int entry = 3; entry <= 4; entry++)
            {
                while (main.GetHighlightedIndex() != entry)
                    yield return Press(One, Controls.SelectionDown);
                yield return Press(One, Controls.Select);
                // The stand-in was reached (the highlight goes home) and no privilege banner came.
                Assert.Equal(0, main.GetHighlightedIndex());
                Assert.Equal(3000f, ((tfloat)Field(title, "_errorOffset")).GetTarget());
            }
            // Five frames later the game is still in trial and the unlock entry is still listed,
            // six entries in all.
            yield return Frames(5);
            Assert.True(Guide.IsTrialMode);
            Assert.Same(title, Top);
            Assert.Equal(6, main.GetEntries().Count);
        }
    }

    [Fact]
    public void LobbyButtonsChangeColourBotsGameOptionAndPadTwoJoinsAndLeaves()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            yield return ToLobby();
            Assert.True(Players[1].IsBot);                            // the lone player's companion
            PartyScreen lobby = (PartyScreen)Top;

            // Keys on pad One: A is X, S is Y, W is RB, Q is LB, Back is Back and X is B; the
            // arrows are its D-pad.
            Color colour = One.color;
            yield return GameRun.Tap(Keys.A);                       // X: colour
            Assert.NotEqual(colour, One.color);

            yield return GameRun.Tap(Keys.S);                       // Y: a bot
            Assert.Equal(3, Players.Count);
            Assert.True(Players[2].IsBot);

            // Set directly so the RB and LB steps start from slot 0: RB twice gives 2 and LB once
            // gives 1, one slot per press.
            Environment.GetPlayers().ToggledIndex = 0;
            yield return GameRun.Tap(Keys.W);                       // RB, RB, LB: slot 1
            yield return GameRun.Tap(Keys.W);
            Assert.Equal(2, Environment.GetPlayers().ToggledIndex);
            yield return GameRun.Tap(Keys.Q);
            Assert.Equal(1, Environment.GetPlayers().ToggledIndex);
            // Held by reference: after the removal, Players[1] is a different player.
            Player chosen = Players[1];
            yield return GameRun.Tap(Keys.Back);                    // Back removes that bot
            yield return Wait("!Players.Contains(chosen)", () => !Players.Contains(chosen));
            Assert.Equal(2, Players.Count);

            GameTitle queued = lobby.QueuedGame;
            yield return GameRun.Tap(Keys.Right);
            Assert.NotEqual(queued, lobby.QueuedGame);
            // The preview demo follows the queued game as soon as the queued game changes.
            Assert.Equal(lobby.QueuedGame, Environment.GetCurrentDemo().gameTitle);
            yield return GameRun.Tap(Keys.Left);
            Assert.Equal(queued, lobby.QueuedGame);

            GameWorld demo = Environment.GetCurrentDemo();
            int option = demo.OptionsIndex;
            yield return GameRun.Tap(Keys.Up);
            // Up adds one and wraps: with three options, index 2 goes to 0.
            Assert.Equal((option + 1) % demo.Options.Length, demo.OptionsIndex);
            yield return GameRun.Tap(Keys.Down);
            Assert.Equal(option, demo.OptionsIndex);

            // The preview: four bots play the queued minigame.
            Assert.True(demo.IsDemo());
            Assert.Equal(queued, demo.gameTitle);
            Assert.Equal(4, Environment.demoPlayers.GetPlayers().Count);
            Assert.All(Environment.demoPlayers.GetPlayers(), p => Assert.True(p.IsBot));

            yield return GameRun.Tap(Keys.Space);                   // pad Two: Start joins
            yield return Wait("Players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two)", () => Players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two));
            yield return GameRun.Tap(Keys.M);                       // B leaves
            yield return Wait("!Players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two)", () => !Players.Any(p => !p.IsBot && p.GetController().playerIndex == PlayerIndex.Two));
            Assert.Same(lobby, Top);

            yield return GameRun.Tap(Keys.X);                       // B: Exit
            yield return Wait("Top is TitleScreen", () => Top is TitleScreen);
        }
    }

    /// <summary>In the Labyrinth preview the first bot's finish restarts the round, and the
    /// next round's first finisher again gets the top score.</summary>
    [Fact]
    public void LabyrinthPreviewRestartsItsScoresEachRound()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            yield return ToLobby();
            yield return Queue(GameTitle.Labyrinth, 0);
            Labyrinth demo = (Labyrinth)Environment.GetCurrentDemo();
            // The demo must finish loading before its balls are moved.
            yield return Wait("demo.IsDoneLoading", () => demo.IsDoneLoading);
            List<Player> bots = Environment.demoPlayers.GetPlayers();
            for (int round = 1; round <= 2; round++)
            {
                // Round 1 uses the second bot and round 2 the third, so the top score is seen
                // going to a different bot each round.
                Player finisher = bots[round];
                // Moved to (-2000, 0), which the script treats as a finish; with four preview
                // bots, the first finisher is scored 4.
                MoveTo(demo.GetBallContainer().GetBall(finisher), new Vector2(-2000f, 0f));
                yield return Wait("finisher.Score != 0", () => finisher.Score != 0);
                Assert.Equal(4, finisher.Score);
                // The first bot is sent there as well. The round's restart shows as every preview
                // score back at 0.
                MoveTo(demo.GetBallContainer().GetBall(bots[0]), new Vector2(-2000f, 0f));
                yield return Wait("bots.All(p => p.Score == 0)", () => bots.All(p => p.Score == 0));
            }
            yield return GameRun.Tap(Keys.X);
            yield return Wait("Top is TitleScreen", () => Top is TitleScreen);
        }
    }

    [Fact]
    public void AnAndroidAlreadyAtItsTargetRestsItsStick()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            yield return ToLobby();
            BotPlayer bot = (BotPlayer)Bot, demoBot = (BotPlayer)Environment.demoPlayers.GetPlayers()[0];
            yield return Wait("demoBot.ball != null", () => demoBot.ball != null);
            Ball ball = demoBot.ball;
            // Made static so the ball stays put while the lobby's bot steers toward it.
            ball.body.isStatic = true;
            bot.ball = ball;
            bot.gameWorld = Top;                                      // the lobby: no AI, the target is the ball itself
            yield return TimeSpan.FromSeconds(0.5);
            uint packet = bot.GetController().Packet;
            // Ball and static flag are put back before the asserts, so a failing assert still
            // leaves the preview ball free.
            bot.ball = null;
            ball.body.isStatic = false;
            // Both stick bytes must sit at the centre, 0x7F or 0x80: X in bits 8 to 15 and Y in
            // bits 0 to 7.
            Assert.InRange(packet >> 8 & 0xFF, 0x7Fu, 0x80u);
            Assert.InRange(packet & 0xFF, 0x7Fu, 0x80u);
            yield return GameRun.Tap(Keys.X);
            yield return Wait("Top is TitleScreen", () => Top is TitleScreen);
        }
    }

    [Fact]
    public void TheGameStartsOnlyWhenEveryoneIsReadyWithTwoPlayersAndNotATrialLockedGame()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            yield return ToLobby();
            PartyScreen lobby = (PartyScreen)Top;
            yield return Queue(GameTitle.Gravitation, 0);
            // Pad One is ready on Gravitation and the roster counts as ready, but in trial the
            // lobby only sets its sorry flag and does not switch for 20 frames.
            yield return GameRun.Tap(Keys.Z);
            Assert.True(Environment.GetPlayers().AllReady());
            for (int i = 0; i < 20; i++)
            {
                Assert.False(lobby.Switching);                        // trial: preview only
                yield return null;
            }
            Assert.True((bool)Field(lobby, "_sorryTrialFlag"));

            yield return GameRun.Tap(Keys.Left);                    // Falldown: not ready any more
            Assert.Equal(GameTitle.Falldown, lobby.QueuedGame);
            Assert.False(One.IsReady);

            Environment.GetPlayers().ToggledIndex = 0;
            // From slot 0, one RB lands on the companion bot, and Back then removes it.
            yield return GameRun.Tap(Keys.W);                       // the companion goes
            Assert.True(Players[Environment.GetPlayers().ToggledIndex].IsBot);
            yield return GameRun.Tap(Keys.Back);
            yield return Wait("Players.Count == 1", () => Players.Count == 1);
            yield return GameRun.Tap(Keys.Z);
            Assert.True(One.IsReady);
            for (int i = 0; i < 20; i++)
            {
                Assert.False(lobby.Switching);                        // ready alone: no start
                yield return null;
            }
            // The private _playerCountOffset value is aimed at 173f while pad One is ready with no
            // one else.
            Assert.Equal(173f, ((tfloat)Field(lobby, "_playerCountOffset")).GetTarget());

            yield return GameRun.Tap(Keys.S);                       // a bot joins: everyone un-readied
            Assert.Equal(2, Players.Count);
            Assert.False(One.IsReady);
            yield return GameRun.Tap(Keys.Z);
            // With two players on a playable game and both ready, the lobby switches, and Falldown
            // follows.
            Assert.True(lobby.Switching);
            yield return Wait("Games.OfType<Falldown>().Any()", () => Games.OfType<Falldown>().Any());
            ToTitle();
        }
    }

    [Fact]
    public void FalldownIsSteeredAndTheBotFallsToTheBaselineToWinThenBackToLobby()
    {
        // 150 s leaves room for a whole round and the game-over menu.
        GameRun.Play(Script, 150);

        IEnumerable Script()
        {
            yield return ToLobby();
            yield return Queue(GameTitle.Falldown, 0);
            Player bot = Bot;
            // Totals from before the game, so the points this round adds can be checked as
            // differences.
            uint botTotal = bot.totalScore, oneTotal = One.totalScore;
            yield return Start<Falldown>();
            Falldown game = Games.OfType<Falldown>().Single();
            Ball mine = game.GetBallContainer().GetBall(One), its = game.GetBallContainer().GetBall(bot);

            // The stick pushes the ball right, then left: most frames (all but those of a bounce off
            // a platform) its velocity grows the way it is steered, by far more than drag changes it.
            // The bot's ball is kept out of the way, so it does not push the ball back.
            foreach (uint stick in new[] { Controls.Right, Controls.Left })
            {
                int steered = 0;
                for (int i = 0; i < 20; i++)
                {
                    MoveTo(its, new Vector2(1600f, mine.body.position.Y));
                    float before = mine.body.LinearVelocity.X;
                    yield return Hold(One, stick, 1);
                    // A frame counts when the X velocity grew by more than 5 in the steered
                    // direction. For Left the change is negated, so a drop from 10 to 3 counts as
                    // 7.
                    if ((mine.body.LinearVelocity.X - before) * (stick == Controls.Right ? 1 : -1) > 5f)
                        steered++;
                }
                // 14 of 20 leaves up to six frames for bounces.
                Assert.True(steered >= 14, "steered in only " + steered + " of 20 frames");
            }

            MoveTo(mine, new Vector2(960f, game.YOffset - 3000f));   // left above the screen
            yield return Frames(2);
            Assert.False(mine.Alive);

            // The bot alone steers through the gaps to the baseline and scores the round.
            yield return Wait("bot.Score == 1", () => bot.Score == 1);
            Assert.Equal(0, One.Score);
            yield return GameOverMenu();
            Assert.Equal(1, bot.Rank);
            Assert.Equal(2, One.Rank);
            // In this two-player game the winner's total grows by 7 and the runner-up's by 4.
            Assert.Equal(botTotal + 7, bot.totalScore);
            Assert.Equal(oneTotal + 4, One.totalScore);

            yield return Press(One, Controls.SelectionUp);      // Back to Lobby
            yield return Press(One, Controls.Select);
            yield return Wait("Top is PartyScreen", () => Top is PartyScreen);
            yield return GameRun.Tap(Keys.X);
            yield return Wait("Top is TitleScreen", () => Top is TitleScreen);
        }
    }

    [Fact]
    public void FalldownSurvivorScoresOnTheBaselineOthersRespawnAndFirstToTheRoundsWinsThenPlayAgain()
    {
        GameRun.Play(Script, 150);

        IEnumerable Script()
        {
            yield return ToLobby();
            yield return Queue(GameTitle.Falldown, 1);               // two rounds to win
            Player bot = Bot;
            yield return Start<Falldown>();
            Falldown game = Games.OfType<Falldown>().Single();
            Ball mine = game.GetBallContainer().GetBall(One), its = game.GetBallContainer().GetBall(bot);

            for (int round = 1; round <= 2; round++)
            {
                // The bot's ball is sent off the top each round, leaving pad One's ball the only
                // one alive.
                MoveTo(its, new Vector2(960f, game.YOffset - 3000f));
                // The wait also needs a baseline position other than 0 before pad One's ball can
                // be placed above it.
                yield return Wait("!its.Alive && game.Platforms.GetBaselinePosition() != 0f", () => !its.Alive && game.Platforms.GetBaselinePosition() != 0f);
                Assert.Equal(round - 1, One.Score);
                // The ball is placed 150 above the baseline at its current X; two frames later the
                // round is scored.
                MoveTo(mine, new Vector2(mine.body.position.X, game.Platforms.GetBaselinePosition() - 150f));
                yield return Frames(2);
                Assert.Equal(round, One.Score);
                Assert.Equal(0, bot.Score);
                Assert.True(its.Alive, "the eliminated ball respawns");
                if (round == 1)
                {
                    yield return Wait("!game.Platforms.BaseLine", () => !game.Platforms.BaseLine);   // the next round
                    Assert.DoesNotContain(Games, g => g is GameOverScreen);
                }
            }
            yield return GameOverMenu();
            Assert.Equal(1, One.Rank);

            yield return Press(One, Controls.Select);           // Play Again
            yield return Wait("Games.OfType<Falldown>().Any(g => g != game)", () => Games.OfType<Falldown>().Any(g => g != game));
            // Play Again keeps the two-rounds option.
            Assert.Equal(1, Games.OfType<Falldown>().Single().OptionsIndex);
            ToTitle();
        }
    }

    /// <summary>The bot is out and pad One reaches the baseline in the frame the session breaks,
    /// leaving pad One alone: the round is scored and the bot's ball respawns in the middle.</summary>
    [Fact]
    public void FalldownRoundEndsWhenTheSessionBreaksAsTheLastBallScores()
    {
        GameRun.Play(Script, 150);

        IEnumerable Script()
        {
            yield return ToLobby();
            yield return Queue(GameTitle.Falldown, 1);
            Player bot = Bot;
            yield return Start<Falldown>();
            Falldown game = Games.OfType<Falldown>().Single();
            Ball mine = game.GetBallContainer().GetBall(One), its = game.GetBallContainer().GetBall(bot);
            MoveTo(its, new Vector2(500f, game.YOffset - 3000f));
            yield return Wait("!its.Alive && game.Platforms.GetBaselinePosition() != 0f", () => !its.Alive && game.Platforms.GetBaselinePosition() != 0f);
            // Called in the same step as the move below, so the broken session and the scoring
            // ball fall in the same frames.
            Environment.DestroyBrokenSession();
            MoveTo(mine, new Vector2(mine.body.position.X, game.Platforms.GetBaselinePosition() - 150f));
            yield return Frames(2);
            Assert.Single(Players);
            Assert.Equal(1, One.Score);
            Assert.True(its.Alive, "the eliminated ball respawns");
            Assert.Equal(960f, its.body.position.X);
            ToTitle();
        }
    }

    [Fact]
    public void AnnexTilesAreCapturedByTouchLockForTheirOwnerThenBlockAndTheTakenBoardEndsTheGame()
    {
        GameRun.Play(Script, 150);

        IEnumerable Script()
        {
            yield return ToLobby();
            // Pad Two replaces the bots, so every tile change comes from the two scripted balls.
            yield return PadTwoInsteadOfBots();
            yield return Queue(GameTitle.Annex, 0);                  // Short
            Player two = Pad(PlayerIndex.Two);
            yield return Start<Annex>();
            Annex game = Games.OfType<Annex>().Single();
            List<Tile> tiles = game.GetTileContainer().GetTiles();
            Ball mine = game.GetBallContainer().GetBall(One), theirs = game.GetBallContainer().GetBall(two);
            // Finds the free tile nearest a point; First throws once no tile is free.
            Func<Vector2, Tile> nearestFree = at => tiles.Where(t => t.player == null)
                .OrderBy(t => Vector2.Distance(t.GetBody().position, at)).First();
            Func<Player, int> owned = p => tiles.Count(t => t.player == p);

            Tile target = nearestFree(mine.body.position);
            MoveTo(mine, target.GetBody().position);
            // Capturing turns the tile's collision off, and the owner's score equals the number of
            // tiles it holds.
            yield return Frames(2);
            Assert.Same(One, target.player);
            Assert.False(target.GetGeom().CollisionEnabled);
            Assert.Equal(owned(One), One.Score);

            // The free tile nearest the first capture is taken next, and the first tile stays pad
            // One's.
            Tile beside = nearestFree(target.GetBody().position);
            MoveTo(mine, beside.GetBody().position);
            yield return Frames(2);
            Assert.Same(One, beside.player);
            Assert.Same(One, target.player);

            // Short: the countdown after a first capture is 9 s; pad Two keeps capturing meanwhile.
            while (!target.GetGeom().CollisionEnabled)
            {
                Assert.Same(One, target.player);
                MoveTo(theirs, nearestFree(theirs.body.position).GetBody().position);
                yield return TimeSpan.FromSeconds(2);
            }
            // The loop ended when the first tile's collision came back on. That tile now counts as
            // locked, and both scores still match the tiles each player holds.
            Assert.True(target.IsLocked);
            Assert.Equal(owned(One), One.Score);
            Assert.Equal(owned(two), two.Score);

            // Pushed at the locked tile, the ball does not get in.
            Vector2 toward = target.GetBody().position - mine.body.position;
            // Builds stick bits toward the tile. Each byte is 0xFF, 0x00 or 0x80 depending on
            // whether the distance on that axis is over 20, under -20 or in between. A tile 100 to
            // the right and 10 below gives 0xFF00 | 0x80 = 0xFF80, which is Controls.Right.
            uint push = (uint)(toward.X > 20 ? 0xFF00 : toward.X < -20 ? 0x0000 : 0x8000) | (uint)(toward.Y > 20 ? 0xFF : toward.Y < -20 ? 0x00 : 0x80);
            float nearest = float.MaxValue;
            for (int i = 0; i < 45; i++)
            {
                nearest = Math.Min(nearest, Vector2.Distance(mine.body.position, target.GetBody().position));
                yield return Hold(One, push, 1);
            }
            // 80 from the centre is the margin allowed; anything closer would mean the ball got
            // onto the tile.
            Assert.True(nearest > 80f, "the ball came within " + nearest + " of the locked tile's centre");

            // Every tile taken and run out: the game ends.
            foreach (Tile t in tiles)
            {
                // Free tiles go to pad Two, and every reset time is moved far into the past, so
                // every tile reads as run out.
                if (t.player == null) t.player = two;
                t.LastResetTime = GameClock.Now - 1000000000L;
            }
            yield return GameOverMenu();
            Assert.Equal(tiles.Count, One.Score + two.Score);
            Assert.Equal(owned(One), One.Score);
            // Holding all the tiles that were free, pad Two is expected to rank first.
            Assert.Equal(1, two.Rank);

            yield return Press(One, Controls.Select);           // Play Again
            yield return Wait("Games.OfType<Annex>().Any(g => g != game)", () => Games.OfType<Annex>().Any(g => g != game));
            // Play Again keeps the Short option.
            Assert.Equal(0, Games.OfType<Annex>().Single().OptionsIndex);
            ToTitle();
        }
    }

    [Fact]
    public void AnnexBotCapturesTilesAndTheGameOverScreenReturnsToTheLobbyByItself()
    {
        GameRun.Play(Script, 150);

        IEnumerable Script()
        {
            yield return ToLobby();
            yield return Queue(GameTitle.Annex, 0);
            Player bot = Bot;
            yield return Start<Annex>();
            Annex game = Games.OfType<Annex>().Single();
            // With pad One idle, the bot's captures alone raise its score past pad One's.
            yield return Wait("bot.Score >= 5", () => bot.Score >= 5);       // the bot goes out capturing
            Assert.True(bot.Score > One.Score);

            // Game over is called directly, without waiting for the board to be taken.
            Environment.GetGames().GameOver();
            yield return Wait("Top is GameOverScreen", () => Top is GameOverScreen);
            GameOverScreen screen = (GameOverScreen)Top;
            FieldInfo opened = typeof(GameOverScreen).GetField("_initialTime", BindingFlags.NonPublic | BindingFlags.Instance);
            // Thirty frames in, the screen is still up; it does not leave on its own this soon.
            yield return Frames(30);
            Assert.Same(screen, Top);
            // DateTime ticks are 100 ns each, so 250,000,000 ticks are the 25 s.
            opened.SetValue(screen, DateTime.Now.Ticks - 250000000L);   // as if 25 s had gone by
            yield return Wait("Top is PartyScreen", () => Top is PartyScreen);
            yield return GameRun.Tap(Keys.X);
            yield return Wait("Top is TitleScreen", () => Top is TitleScreen);
        }
    }

    [Fact]
    public void PauseResumesSetsMusicVolumeAndReturnsToTheTitle()
    {
        AudioManager audio = null;
        float music = 1f;
        try
        {
            GameRun.Play(Script, 150);
        }
        finally
        {
            if (audio != null)
                audio.MusicVolume = music;
        }

        IEnumerable Script()
        {
            audio = Environment.GetAudio();
            music = audio.MusicVolume;
            // Music starts at full, so the pause menu's picker opens at 10.
            audio.MusicVolume = 1f;
            yield return ToLobby();
            yield return Queue(GameTitle.Falldown, 6);
            yield return Start<Falldown>();

            // Enter is pad One's Start; from here on, the pause menu is driven with Tap.
            yield return GameRun.Tap(Keys.Enter);
            Assert.IsType<PauseScreen>(Top);
            Assert.True(GameClock.IsPaused());
            Ball ball = Games.OfType<Falldown>().Single().GetBallContainer().GetBall(Bot);
            Vector2 at = ball.body.position;
            yield return Frames(10);
            Assert.Equal(at, ball.body.position);                     // the game stands still
            yield return GameRun.Tap(Keys.Z);                         // Resume
            yield return Wait("!Games.OfType<PauseScreen>().Any()", () => !Games.OfType<PauseScreen>().Any());
            Assert.False(GameClock.IsPaused());
            // Pausing and resuming leave the music volume as it was.
            Assert.Equal(1f, audio.MusicVolume, 3);

            yield return GameRun.Tap(Keys.Enter);
            yield return GameRun.Tap(Keys.Down);                      // Music volume
            yield return GameRun.Tap(Keys.Z);
            yield return GameRun.Tap(Keys.Up);                        // 10 -> 9
            yield return GameRun.Tap(Keys.Up);                        // 9 -> 8
            yield return GameRun.Tap(Keys.Z);
            yield return GameRun.Tap(Keys.Up);                        // Resume
            yield return GameRun.Tap(Keys.Z);
            yield return Wait("!Games.OfType<PauseScreen>().Any()", () => !Games.OfType<PauseScreen>().Any());
            Assert.Equal(0.8f, audio.MusicVolume, 3);
            Assert.Equal(0.8f, MediaPlayer.Volume, 3);

            yield return GameRun.Tap(Keys.Enter);                     // Start resumes once 1.5 s are up
            // 1.6 s waits past that 1.5 s limit.
            yield return TimeSpan.FromSeconds(1.6);
            yield return GameRun.Tap(Keys.Enter);
            yield return Wait("!Games.OfType<PauseScreen>().Any()", () => !Games.OfType<PauseScreen>().Any());
            Assert.Equal(0.8f, audio.MusicVolume, 3);

            yield return GameRun.Tap(Keys.Enter);
            yield return GameRun.Tap(Keys.Up);                        // Return to title screen
            yield return GameRun.Tap(Keys.Z);
            yield return Wait("Top is TitleScreen", () => Top is TitleScreen);
            // Leaving through the pause menu also lifts the pause on GameClock.
            Assert.False(GameClock.IsPaused());
        }
    }
}
