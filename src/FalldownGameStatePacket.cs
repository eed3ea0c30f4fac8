/*
 * Carries the Falldown game's shared state from host to clients: Write packs it and Read applies
 * it. Only the host follows the balls with the view, eliminates, respawns and lays the baseline,
 * so the client takes those from here; it builds the platforms itself from the same seed and view
 * offset. The order is YOffset, the score transparency, Falldown's ConfiguringBaseline, the
 * platform manager's BaseLine and ConfiguringBaseline, then a byte counting balls with a player and
 * one record per such ball (X, Y, rotation, X velocity, Y velocity as floats, since the balls fall
 * without end, and the alive flag). Records are matched to balls by walking the local list, so host
 * and client must list balls in the same order; records beyond the local list are read and dropped.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Net;

internal class FalldownGameStatePacket : GameStatePacket
{
    public FalldownGameStatePacket(Falldown falldown) : base(falldown)
    {
        this.game = falldown;
    }

    public override void Write(PacketWriter toAppend)
    {
        Falldown falldown = game as Falldown;
        BallContainer balls = falldown.GetBallContainer();

        toAppend.Write(falldown.YOffset);
        toAppend.Write(falldown.Transparency == null ? 0f : falldown.Transparency.Value);
        toAppend.Write(falldown.ConfiguringBaseline);
        toAppend.Write(falldown.Platforms != null && falldown.Platforms.BaseLine);
        toAppend.Write(falldown.Platforms != null && falldown.Platforms.ConfiguringBaseline);

        List<Ball> playerBalls = PlayerBalls(balls);
        toAppend.Write((byte)playerBalls.Count);
        foreach (Ball ball in playerBalls)
        {
            WriteBallMotion(toAppend, ball);
            // Lets Read kill or respawn the ball as the host did.
            toAppend.Write(ball.Alive);
        }
    }

    public override void Read(PacketReader toRead, int players)
    {
        Falldown falldown = game as Falldown;
        BallContainer balls = falldown.GetBallContainer();

        falldown.YOffset = toRead.ReadSingle();

        // Setting both the value and the target leaves the transition at rest, so the received
        // transparency shows at once instead of easing.
        float transparency = toRead.ReadSingle();
        if (falldown.Transparency != null)
        {
            falldown.Transparency.Value = transparency;
            falldown.Transparency.GoTo(transparency);
        }

        falldown.ConfiguringBaseline = toRead.ReadBoolean();
        bool baseLine = toRead.ReadBoolean();
        bool configuringBaseline = toRead.ReadBoolean();

        if (falldown.Platforms != null)
        {
            // The host lays the baseline and clears it again three seconds after the respawn. The
            // client follows each change once: ConfigureBaseline makes its next platform Update
            // place the baseline 2200 below the received YOffset, where the host placed it, and
            // DestroyBaseline empties the list so that Update seeds it again from the queue.
            if (baseLine && !falldown.Platforms.BaseLine)
            {
                falldown.Platforms.ConfigureBaseline();
            }
            else if (!baseLine && falldown.Platforms.BaseLine)
            {
                falldown.Platforms.DestroyBaseline(game.physicsSimulator);
            }
            if (configuringBaseline)
            {
                falldown.Platforms.ConfiguringBaseline = true;
            }
        }

        List<Ball> playerBalls = PlayerBalls(balls);
        int count = toRead.ReadByte();

        // The host's records go, in order, to the local balls that have a player.
        for (int k = 0; k < count && k < playerBalls.Count; k++)
        {
            Ball ball = playerBalls[k];
            ReadBallMotion(toRead, ball);

            bool alive = toRead.ReadBoolean();
            // Kill or Respawn runs only when the host's flag differs from the local one, not on
            // every packet.
            if (ball.Alive != alive)
            {
                if (!alive)
                {
                    ball.Kill();
                }
                else
                {
                    ball.Respawn(game.physicsSimulator);
                }
            }
        }
        for (int k = playerBalls.Count; k < count; k++)
        {
            for (int i = 0; i < 5; i++)
            {
                toRead.ReadSingle();
            }
            toRead.ReadBoolean();
        }
    }
}
