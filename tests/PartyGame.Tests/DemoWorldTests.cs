// The lobby's preview worlds, which the game builds at start, used directly between two frames:
// what a test changes in them it puts back before the next frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Xunit;

public class DemoWorldTests
{
    /// <summary>A Gravitation bot heads away from a blend of the nearest ball (100 to its right)
    /// and the second nearest (200 below), also when the nearest comes later in the list.</summary>
    [Fact]
    public void GravitationBotFleesTheNearestTwoBallsWhicheverComesFirst()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            Gravitation game = (Gravitation)Environment.demoGravitation;
            List<GravitationBall> balls = game.GetBallContainer().GetBalls();
            Dictionary<Ball, Vector2> kept = balls.ToDictionary(b => (Ball)b, b => b.body.position);
            BotPlayer bot = (BotPlayer)Environment.demoPlayers.GetPlayers()[0];
            Ball botBall = bot.ball;
            Vector2 target;
            try
            {
                Ball own = balls.Last();
                foreach (Ball ball in balls)
                    ball.body.position = new Vector2(460f, 200f);
                own.body.position = new Vector2(960f, 600f);
                balls[0].body.position = new Vector2(960f, 800f);
                balls[1].body.position = new Vector2(1060f, 600f);
                bot.ball = own;
                target = GravitationAI.GetTarget(game, bot);
            }
            finally
            {
                bot.ball = botBall;
                foreach (Ball ball in balls)
                    ball.body.position = kept[ball];
            }
            Assert.Equal(880f, target.X, 2);
            Assert.Equal(560f, target.Y, 2);
            yield break;
        }
    }

    /// <summary>The Labyrinth packet carries the balls that have a player; read back, each record
    /// goes to its own ball, also when a ball without a player comes first.</summary>
    [Fact]
    public void LabyrinthPacketPutsEachRecordOnItsOwnBallPastOneWithoutAPlayer()
    {
        GameRun.Play(Script);

        IEnumerable Script()
        {
            Labyrinth game = (Labyrinth)Environment.demoLabyrnith;
            List<Ball> balls = game.GetBallContainer().GetBalls();
            Dictionary<Ball, Vector2> kept = balls.ToDictionary(b => b, b => b.body.position);
            Player first = balls[0].player;
            Vector2[] read;
            try
            {
                balls[0].player = null;
                for (int i = 1; i < balls.Count; i++)
                    balls[i].body.position = new Vector2(100f * i, 50f * i);
                LabyrinthGameStatePacket packet = new LabyrinthGameStatePacket(game);
                PacketWriter writer = new PacketWriter();
                packet.Write(writer);
                foreach (Ball ball in balls)
                    ball.body.position = Vector2.Zero;
                PacketReader reader = new PacketReader();
                reader.Load(writer.TakeBytes());
                packet.Read(reader, balls.Count);
                read = balls.Select(b => b.body.position).ToArray();
            }
            finally
            {
                balls[0].player = first;
                foreach (Ball ball in balls)
                    ball.body.position = kept[ball];
            }
            for (int i = 1; i < read.Length; i++)
                Assert.Equal(new Vector2(100f * i, 50f * i), read[i]);
            yield break;
        }
    }
}
