// Runs the real Environment as Program.Main does (with the keyboard pads) and steps a test's script
// once a frame from a component of the game, so the script acts between two of the game's Updates.
// The script yields null to wait one frame, a Func<bool> to wait until it holds, or a TimeSpan to
// wait that long; a script that ends closes the game. Failures and time-outs surface from Play.
using System;
using System.Collections;
using System.Runtime.ExceptionServices;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class GameRun
{
    public static void Play(Func<IEnumerable> script, double timeoutSeconds = 120)
    {
        Exception failure = null;
        using (Environment environment = new Environment())
        {
            environment.Components.Add(new VirtualGamePads(environment));
            environment.Components.Add(new Script(environment, script().GetEnumerator(), timeoutSeconds, e => failure = e));
            environment.Run();
        }
        if (failure != null)
            ExceptionDispatchInfo.Capture(failure).Throw();
    }

    /// <summary>Until the condition holds (checked once a frame).</summary>
    public static Func<bool> Until(Func<bool> condition) { return condition; }

    /// <summary>Holds a key for a few frames, as a person pressing it, in MonoGame's keyboard state.</summary>
    public static IEnumerable Tap(Keys key)
    {
        List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        held.Add(key);
        for (int i = 0; i < 4; i++) yield return null;
        held.Remove(key);
        for (int i = 0; i < 20; i++) yield return null;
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

    private class Script : GameComponent
    {
        private readonly IEnumerator _steps;
        private readonly Action<Exception> _fail;
        private readonly DateTime _deadline;
        private readonly Stack<IEnumerator> _nested = new Stack<IEnumerator>();
        private Func<bool> _waitFor;
        private int _step;

        public Script(Game game, IEnumerator steps, double timeoutSeconds, Action<Exception> fail) : base(game)
        {
            _steps = steps;
            _fail = fail;
            _deadline = DateTime.Now.AddSeconds(timeoutSeconds);
        }

        public override void Update(GameTime gameTime)
        {
            try
            {
                if (DateTime.Now > _deadline)
                    throw new TimeoutException("the script did not get past its step " + _step + " in time");
                if (_waitFor != null && !_waitFor())
                    return;
                _waitFor = null;
                IEnumerator current = _nested.Count > 0 ? _nested.Peek() : _steps;
                while (!current.MoveNext())
                {
                    if (_nested.Count == 0) { Game.Exit(); return; }
                    _nested.Pop();
                    current = _nested.Count > 0 ? _nested.Peek() : _steps;
                }
                if (current == _steps) _step++;
                object step = current.Current;
                if (step is Func<bool>) _waitFor = (Func<bool>)step;
                else if (step is TimeSpan) { DateTime until = DateTime.Now + (TimeSpan)step; _waitFor = () => DateTime.Now >= until; }
                else if (step is IEnumerable) _nested.Push(((IEnumerable)step).GetEnumerator());
            }
            catch (Exception e)
            {
                _fail(e);
                Game.Exit();
            }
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
