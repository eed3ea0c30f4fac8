/*
 * A base packet that holds the game world; subclasses override Write and Read, which do nothing
 * here.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

public class GameStatePacket {
    GameWorld _game;

    public GameStatePacket(GameWorld game) {
        _game = game;
    }

    public virtual void Write(PacketWriter toAppend) {
    }

    public virtual void Read(PacketReader toRead, int numberOfPlayers) {
    }

    /// <summary>The balls that have a player, in list order: those the Annex and Falldown packets
    /// carry, matched record by record on the client.</summary>
    protected static List<Ball> PlayerBalls(BallContainer balls) {
        return balls == null ? new List<Ball>() : balls.GetBalls().FindAll(ball => ball.player != null);
    }

    /// <summary>
    /// One ball's motion record, as the Annex and Falldown packets carry it: X, Y, rotation, X
    /// velocity and Y velocity as floats.
    /// </summary>
    protected static void WriteBallMotion(PacketWriter toAppend, Ball ball) {
        toAppend.Write(ball.body.position.X);
        toAppend.Write(ball.body.position.Y);
        toAppend.Write(ball.body.rotation);
        toAppend.Write(ball.body.LinearVelocity.X);
        toAppend.Write(ball.body.LinearVelocity.Y);
    }

    protected static void ReadBallMotion(PacketReader toRead, Ball ball) {
        float x = toRead.ReadSingle();
        float y = toRead.ReadSingle();
        ball.body.Position = new Vector2(x, y);
        ball.body.Rotation = toRead.ReadSingle();
        x = toRead.ReadSingle();
        y = toRead.ReadSingle();
        ball.body.LinearVelocity = new Vector2(x, y);
    }

    public GameWorld game {
        get { return _game; }
        set { _game = value; }
    }
}
