/*
 * Carries the Gravitation game's shared state from host to clients: Write packs it and Read
 * applies it. The order is the score transparency float, then one record per ball with a player
 * (position and rotation word, velocity word, alive flag), then a byte counting balls without a
 * player, then their records without the flag. Read consumes fields in exactly this order and
 * matches records to balls by walking its own list, so host and client must list balls in the same
 * order.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

internal class GravitationGameStatePacket : GameStatePacket
{
    public GravitationGameStatePacket(Gravitation gravitation) : base(gravitation)
    {
        this.game = gravitation;
    }

    public override void Write(PacketWriter toAppend)
    {
        toAppend.Write((game as Gravitation).GetScoreTransparency().Value);
        uint positionWord;
        ushort velocityWord;

        foreach (GravitationBall ball in ((Gravitation)game).GetBallContainer().GetBalls())
        {
            if (ball.player != null)
            {
                positionWord = 0;
                // Both coordinates must stay within 0-4095 to keep the fields apart. For example,
                // X 100 and Y 50 pack as 100 << 20 | 50 << 8, and Read masks them back as whole
                // numbers, dropping fractions.
                positionWord |= (uint)ball.body.position.X << 20; //Write out FP X-position as a 12bit integer. (Range 0-4095)
                positionWord |= (uint)ball.body.position.Y << 8; //Write out FP Y-position as a 12bit integer. (Range 0-4095)
                // Rotation π/2 becomes 63.75, truncated to 63, and reads back as 63·π/127.5 ≈
                // 1.552 rad.
                positionWord |= (uint)(ball.body.rotation * (127.5f/(float)Math.PI)) & 0xFF; //Write out rotation in a range from 0-255. (127.5/PI) is used to bring the Radian range into a 255 integer.
                toAppend.Write(positionWord);

                velocityWord = 0;
                // Velocity is stored as v/4 + 128 clamped to a byte. For example, -40 gives 118
                // and reads back as -40, while 10 gives 130 and reads back as 8. The decoded range
                // is -512 to 508.
                velocityWord |= (ushort)((ushort)MathHelper.Clamp((ball.body.LinearVelocity.X / 4f + 128f), 0, 255) << 8); //Write out X velocity from -512 to 512 FP/Frame, classed here as an 8-bit integer.
                velocityWord |= (ushort)(MathHelper.Clamp((ball.body.LinearVelocity.Y / 4f + 128), 0, 255)); //Write out Y velocity from -512 to 512 FP/Frame, classed here as an 8-bit integer.
                toAppend.Write(velocityWord);

                // Only balls with a player carry this flag, which lets Read kill or respawn them.
                toAppend.Write(ball.Alive);
            }
        }

        toAppend.Write((byte)((game as Gravitation).GetBallContainer().GetBalls().Count - Environment.GetPlayers(false).GetPlayers().Count));

        // This pass sends no alive flag, matching the loop in Read that fills balls without a
        // player.
        foreach (GravitationBall ball in (game as Gravitation).GetBallContainer().GetBalls())
        {
            if(ball.player == null)
            {
                positionWord = 0;
                positionWord |= (uint)ball.body.position.X << 20; //Write out FP X-position as a 12bit integer. (Range 0-4095)
                positionWord |= (uint)ball.body.position.Y << 8; //Write out FP Y-position as a 12bit integer. (Range 0-4095)
                positionWord |= (uint)(ball.body.rotation * (127.5f/(float)Math.PI)) & 0xFF; //Write out rotation in a range from 0-255. (127.5/PI) is used to bring the Radian range into a 255 integer.
                toAppend.Write(positionWord);

                velocityWord = 0;
                velocityWord |= (ushort)((ushort)MathHelper.Clamp((ball.body.LinearVelocity.X / 4f + 128f), 0, 255) << 8); //Write out X velocity from -512 to 512 FP/Frame, classed here as an 8-bit integer.
                velocityWord |= (ushort)(MathHelper.Clamp((ball.body.LinearVelocity.Y / 4f + 128), 0, 255)); //Write out Y velocity from -512 to 512 FP/Frame, classed here as an 8-bit integer.
                toAppend.Write(velocityWord);
            }
        }
    }



    public override void Read(PacketReader toRead, int players)
    {
        // Setting both the value and the target leaves the transition at rest, so the received
        // transparency shows at once instead of easing.
        float transparency = toRead.ReadSingle();
        (game as Gravitation).GetScoreTransparency().Value = transparency;
        (game as Gravitation).GetScoreTransparency().GoTo(transparency);

        int k;
        uint positionWord;
        ushort velocityWord;
        
        bool alive;

        for (k = 0; k < (game as Gravitation).GetBallContainer().GetBalls().Count; k++)
        {
            if ((game as Gravitation).GetBallContainer().GetBalls()[k].player != null)
            {
                positionWord = toRead.ReadUInt32();
                (game as Gravitation).GetBallContainer().GetBalls()[k].body.Position = new Vector2((positionWord & 0xFFF00000) >> 20, (positionWord & 0xFFF00) >> 8);
                (game as Gravitation).GetBallContainer().GetBalls()[k].body.Rotation = (positionWord & 0xFF) * (float)Math.PI / 127.5f;

                velocityWord = toRead.ReadUInt16();
                (game as Gravitation).GetBallContainer().GetBalls()[k].body.LinearVelocity.X = ((velocityWord >> 8) - 128) * 4;
                (game as Gravitation).GetBallContainer().GetBalls()[k].body.LinearVelocity.Y = ((velocityWord & 0xFF) - 128) * 4;

                alive = toRead.ReadBoolean();
                // Kill or Respawn runs only when the host's flag differs from the local one, not
                // on every packet.
                if((game as Gravitation).GetBallContainer().GetBalls()[k].Alive != alive)
                {
                    if(!alive)
                    {
                        (game as Gravitation).GetBallContainer().GetBalls()[k].Kill();
                    }
                    else
                    {
                        (game as Gravitation).GetBallContainer().GetBalls()[k].Respawn(game.physicsSimulator);
                    }
                }
            }
        }

        byte HostNPCs = toRead.ReadByte();

        // The local count of balls without a player is the list length minus players. When the
        // host has fewer, KillNPCs and RespawnPlayers reset the local set first.
        if (HostNPCs < (game as Gravitation).GetBallContainer().GetBalls().Count - players)
        {
            (game as Gravitation).GetBallContainer().KillNPCs(game.physicsSimulator);
            (game as Gravitation).GetBallContainer().RespawnPlayers(game.physicsSimulator, game.random);
        }

        // Each AddRandom is paired with a spawn sound at volume 0.25. The loop ends only once the
        // local count reaches the host's.
        while (HostNPCs > (game as Gravitation).GetBallContainer().GetBalls().Count - players)
        {
            (game as Gravitation).GetBallContainer().AddRandom(game.physicsSimulator, game.random);
            Environment.GetAudio().PlaySound(SoundType.Spawn, 0.25f);
        }

        int n;
        byte j;
        n = 0;
        // n counts records read and j indexes the list, so the first HostNPCs balls without a
        // player, in list order, receive the host's records.
        for (j = 0; n < HostNPCs && j < (game as Gravitation).GetBallContainer().GetBalls().Count; j++)
        {
            if((game as Gravitation).GetBallContainer().GetBalls()[j].player == null)
            {    
                positionWord = toRead.ReadUInt32();
                (game as Gravitation).GetBallContainer().GetBalls()[j].body.Position = new Vector2((positionWord & 0xFFF00000) >> 20, (positionWord & 0xFFF00) >> 8);
                (game as Gravitation).GetBallContainer().GetBalls()[j].body.Rotation = (positionWord & 0xFF) * (float)Math.PI / 127.5f;

                velocityWord = toRead.ReadUInt16();
                (game as Gravitation).GetBallContainer().GetBalls()[j].body.LinearVelocity.X = ((velocityWord >> 8) - 128) * 4;
                (game as Gravitation).GetBallContainer().GetBalls()[j].body.LinearVelocity.Y = ((velocityWord & 0xFF) - 128) * 4;

                n++;
            }
        }
    }
}
