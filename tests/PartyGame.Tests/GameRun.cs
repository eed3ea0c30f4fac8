// Runs the real Environment as Program.Main does (with the keyboard pads), once for the whole test
// run on a thread of its own (MonoGame's OpenGL platform cannot start a second game in one process),
// and steps each test's script once a frame from a component of the game, so a script acts between
// two of the game's Updates. A script yields null to wait one frame, a Func<bool> to wait until it
// holds, a TimeSpan to wait that long, or an IEnumerable to run those steps first. Failures and
// time-outs surface from Play. Each script starts from the title screen with no players and no
// network session.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class GameRun
{
    private static readonly BlockingCollection<Script> Scripts = new BlockingCollection<Script>();
    private static Thread _gameThread;

    public static void Play(Func<IEnumerable> script, double timeoutSeconds = 120)
    {
        if (_gameThread == null)
        {
            _gameThread = new Thread(() =>
            {
                using (Environment environment = new Environment())
                {
                    environment.Components.Add(new VirtualGamePads(environment));
                    environment.Components.Add(new Runner(environment));
                    environment.Run();
                }
            });
            _gameThread.IsBackground = true;
            _gameThread.Start();
        }
        Script run = new Script(Steps(script), timeoutSeconds);
        Scripts.Add(run);
        Assert.True(run.Done.Wait(TimeSpan.FromSeconds(timeoutSeconds + 60)), "the game stopped running");
        if (run.Failure != null)
            ExceptionDispatchInfo.Capture(run.Failure).Throw();
    }

    private static IEnumerable Steps(Func<IEnumerable> script)
    {
        yield return Until(() => Environment.demoLabyrnith != null && Gamer().Count > 0);
        Environment.KillNetworkSession();
        foreach (Player player in Environment.GetPlayers().GetPlayers().ToList())
            Environment.GetPlayers().RemovePlayer(player);
        // A fresh title screen: the last one may still be on its way to a party a test chose.
        Environment.GetGames().GoToTitleScreen();
        yield return Until(() => Environment.GetGames().GetGames().Count == 1 && Environment.GetGames().GetGames()[0].gameTitle == GameTitle.TitleScreen);
        // Straight after a previous test's game the title screen missed the first join (seen, not
        // explained); a short settle avoids it.
        yield return TimeSpan.FromSeconds(2);
        yield return script();
    }

    private static IList Gamer() { return Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers; }

    /// <summary>Until the condition holds (checked once a frame).</summary>
    public static Func<bool> Until(Func<bool> condition) { return condition; }

    private static readonly Keys[] PadTwoKeys = { Keys.N, Keys.M, Keys.U, Keys.O, Keys.R, Keys.Y, Keys.Space, Keys.Tab, Keys.I, Keys.J, Keys.K, Keys.L };

    private static bool Touched(GamePadState state)
    {
        return state.Buttons != new GamePadButtons() || state.DPad != new GamePadDPad() || state.ThumbSticks.Left != Vector2.Zero;
    }

    /// <summary>Presses a key of the keyboard pads once, held until its pad shows it. SDL hands the
    /// virtual pads' state over only when MonoGame pumps its events, once a tick; on a busy machine
    /// a slow Draw makes a tick run many updates, so a press held for some updates is missed or
    /// repeated. Draws are skipped while the key is down, so the press lasts a tick of one or two
    /// updates; then the pad is left at rest longer than the menus' repeat delay.</summary>
    public static IEnumerable Tap(Keys key)
    {
        PlayerIndex pad = PadTwoKeys.Contains(key) ? PlayerIndex.Two : PlayerIndex.One;
        Game game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        held.Add(key);
        while (!Touched(GamePad.GetState(pad)))
        {
            game.SuppressDraw();
            yield return null;
        }
        held.Remove(key);
        while (Touched(GamePad.GetState(pad)))
        {
            game.SuppressDraw();
            yield return null;
        }
        for (int i = 0; i < 16; i++) yield return null;
    }

    /// <summary>Taps the key again, up to five times, while the condition does not hold five seconds
    /// after a tap (a loaded machine may miss one), then waits for it.</summary>
    public static IEnumerable TapUntil(Keys key, Func<bool> condition)
    {
        for (int i = 0; i < 5 && !condition(); i++)
        {
            yield return Tap(key);
            DateTime until = DateTime.Now.AddSeconds(5);
            yield return Until(() => condition() || DateTime.Now > until);
        }
        yield return Until(condition);
    }

    /// <summary>Sets a puppet player's action bits for one frame (the stick at rest unless given), then
    /// leaves the pad at rest.</summary>
    public static IEnumerable Act(Player player, uint bits)
    {
        player.GetController().Puppet = true;
        player.GetController().Packet = (bits & 0xFFFF) == 0 ? Controls.Rest | bits : bits;
        yield return null;
        player.GetController().Packet = Controls.Rest;
        yield return null;
    }

    private class Script
    {
        public readonly Stack<IEnumerator> Steps = new Stack<IEnumerator>();
        public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
        public readonly DateTime Deadline;
        public Func<bool> WaitFor;
        public Exception Failure;
        public int Step;

        public Script(IEnumerable steps, double timeoutSeconds)
        {
            Steps.Push(steps.GetEnumerator());
            Deadline = DateTime.Now.AddSeconds(timeoutSeconds);
        }
    }

    private class Runner : GameComponent
    {
        private Script _script;

        public Runner(Game game) : base(game) { }

        public override void Update(GameTime gameTime)
        {
            if (_script == null && !Scripts.TryTake(out _script))
                return;
            try
            {
                if (DateTime.Now > _script.Deadline)
                    throw new TimeoutException("the script did not get past its step " + _script.Step + " in time");
                if (_script.WaitFor != null && !_script.WaitFor())
                    return;
                _script.WaitFor = null;
                while (!_script.Steps.Peek().MoveNext())
                {
                    _script.Steps.Pop();
                    if (_script.Steps.Count == 0)
                    {
                        Finish();
                        return;
                    }
                }
                _script.Step++;
                object step = _script.Steps.Peek().Current;
                if (step is Func<bool>) _script.WaitFor = (Func<bool>)step;
                else if (step is TimeSpan) { DateTime until = DateTime.Now + (TimeSpan)step; _script.WaitFor = () => DateTime.Now >= until; }
                else if (step is IEnumerable) _script.Steps.Push(((IEnumerable)step).GetEnumerator());
            }
            catch (Exception e)
            {
                _script.Failure = e;
                Finish();
            }
        }

        private void Finish()
        {
            _script.Done.Set();
            _script = null;
        }
    }
}

/// <summary>The action bits Controller.Actions produces, as the network host hands them to puppets.</summary>
internal static class Controls
{
    public const uint Rest = 0x8080, Right = 0xFF80, Left = 0x0080, Down = 0x80FF, Up = 0x8000;
    public const uint GoBack = 0x10000, Select = 0x20000, SelectionRight = 0x40000, SelectionLeft = 0x80000;
    public const uint SelectionDown = 0x100000, SelectionUp = 0x200000, Pause = 0x400000, XButton = 0x800000;
    public const uint YButton = 0x1000000, BackButton = 0x2000000, RightBumper = 0x4000000, LeftBumper = 0x8000000;
}
