/*
 * Serializes the labyrinth round into a network packet and reads it back in the same field order:
 * a loading percentage, a done-loading flag, a still-loading flag, then a player count, each
 * player's position, rotation and packed velocity, four time bytes and the countdown timer. Read
 * must consume exactly the bytes Write produced, so whenever it cannot apply a field it still
 * reads and discards it to keep the stream aligned.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

/// <summary>
/// Labyrinth game state.
/// </summary>
public class LabyrinthGameStatePacket : GameStatePacket
{

    public LabyrinthGameStatePacket(Labyrinth labyrinth)
        : base(labyrinth)
    {
        // Keeping the labyrinth in game lets Write and Read cast it back to Labyrinth.
        game = labyrinth;
    }

    /// <summary>
    /// Writes xbox data to packet
    /// </summary>
    public override void Write(PacketWriter toAppend)
    {
        //Loading percentage
        toAppend.Write(LabyrinthProgressBar.GetPercentage());
        toAppend.Write(((Labyrinth)game).IsDoneLoading);

        // Without a ball container only the three loading fields are sent, and Read returns as
        // soon as it sees this true flag.
        if (((Labyrinth)game).GetBallContainer() == null)
        {
            toAppend.Write(true);//Is still loading
            return;
        }
        else
            toAppend.Write(false);//Not loading, send data

        //Gets the players
        byte numberOfPlayers = 0;
        List<short> xPositions = new List<short>();
        List<short> yPositions = new List<short>();
        List<byte> rotations = new List<byte>();
        List<ushort> velocities = new List<ushort>();
        foreach (Ball ball in ((Labyrinth)game).GetBallContainer().GetBalls())
        {
            if (ball.player != null)
            {
                // Placeholders let the lists be indexed by numberOfPlayers, and the velocity must
                // start at zero because both halves are ORed into it.
                xPositions.Add(0);
                yPositions.Add(0);
                rotations.Add(0);
                velocities.Add(0);

                xPositions[numberOfPlayers] = (short)ball.body.position.X;
                yPositions[numberOfPlayers] = (short)ball.body.position.Y;
                // Negative angles are wrapped first, e.g. -π/2 becomes 3π/2, which scales by
                // 255/2π to 191.25 and is stored as 191.
                rotations[numberOfPlayers] = (byte)((ball.body.rotation % MathHelper.TwoPi + MathHelper.TwoPi) % MathHelper.TwoPi * (255 / MathHelper.TwoPi));//Rotation, taken into one full turn, is compressed into a single byte

                //X speed goes into the high byte and Y speed into the low byte, each divided by 4 and offset by 128 so as to not have negative numbers
                velocities[numberOfPlayers] = (ushort)(velocities[numberOfPlayers] | ((ushort)MathHelper.Clamp(ball.body.LinearVelocity.X / 4 + 128, 0, 255) << 8));
                // Speeds are quantized in steps of 4 and clamped to about ±512. For example, X 100
                // gives 153 in the high byte, Y -40 gives 118 in the low byte, and the stored
                // value is 39286.
                velocities[numberOfPlayers] = (ushort)(velocities[numberOfPlayers] | (ushort)MathHelper.Clamp(ball.body.LinearVelocity.Y / 4 + 128, 0, 255));
                numberOfPlayers++;
            }
        }
        toAppend.Write(numberOfPlayers);
        for (int i = 0; i < numberOfPlayers; i++)//All positions and velocities are stored for use by all players.
        {
            toAppend.Write(xPositions[i]);
            toAppend.Write(yPositions[i]);
            toAppend.Write(rotations[i]);
            toAppend.Write(velocities[i]);
        }
        // Exactly four time bytes are always written, zero-padded, so the reader can consume a
        // fixed count. Each time is divided by 12,000,000 and clamped, so 36,000,000 becomes 3.
        for (int i = 0; i < 4; i++)
        {
            if (i < ((Labyrinth)game).Times.Length)
                toAppend.Write((byte)MathHelper.Clamp(((Labyrinth)game).Times[i] / (12 * 100 * 10000f), 0, 255));
            else
                toAppend.Write((byte)0);
        }
        toAppend.Write(((Labyrinth)game).CountDownTimer);
    }
    
    /// <summary>
    /// Reads xbox data from packet
    /// </summary>
    public override void Read(PacketReader toRead, int players)
    {
        // The fields are read in the same order Write produced them.
        LabyrinthProgressBar.SetFakePercentage(toRead.ReadSingle());
        bool readyGo = toRead.ReadBoolean();
        if (((Labyrinth)game).GetBallContainer() != null && ((Labyrinth)game).GetMaze() != null)
        {

            // The remote done flag only takes effect once the local container and maze exist, and
            // the fade to 1 starts only if no transition is already running.
            if (readyGo == true)
            {
                ((Labyrinth)game).IsDoneLoading = true;
                if (!((Labyrinth)game).Transparency.Transitioning())
                {
                    ((Labyrinth)game).Transparency.GoTo(1);
                }
            }
        }

        // A false flag resets IsDoneLoading even when the local state is ready.
        if (readyGo == false)
            ((Labyrinth)game).IsDoneLoading = false;

        bool isStillLoading = toRead.ReadBoolean();
        if (isStillLoading == true)
            return;

        byte numberOfPlayers = toRead.ReadByte();

        // With no local container, the rest of the packet is drained field by field so later reads
        // stay aligned.
        if (((Labyrinth)game).GetBallContainer() == null)
        {
            for (int i = 0; i < numberOfPlayers; i++)
            {
                toRead.ReadInt16();
                toRead.ReadInt16();
                toRead.ReadByte();
                toRead.ReadUInt16();
            }
            for (int i = 0; i < 4; i++)
                toRead.ReadByte();
            toRead.ReadInt64();
            return;
        }

        // Incoming entries are matched to balls by their position in the list returned by
        // PlayerBalls.
        List<Ball> balls = PlayerBalls(((Labyrinth)game).GetBallContainer());
        for (int i = 0; i < numberOfPlayers; i++)
        {
            bool discard = true;
            if (i < balls.Count)
            {
                if (balls[i].player != null)
                {
                    // C# evaluates arguments left to right, so X is read before Y, matching the
                    // write order.
                    balls[i].body.Position = new Vector2(toRead.ReadInt16(), toRead.ReadInt16());
                    balls[i].body.Rotation = toRead.ReadByte() * (MathHelper.TwoPi / 255);
                    ushort velocity = toRead.ReadUInt16();
                    // This reverses the packing, e.g. a high byte of 153 gives (153-128)*4 = 100.
                    balls[i].body.LinearVelocity.X = (((velocity >> 8) - 128f)) * 4f;
                    balls[i].body.LinearVelocity.Y = ((velocity & 255) - 128f) * 4f;
                    discard = false;
                }
            }
            // Entries beyond the local ball count, or for balls without a player, are skipped but
            // still consumed.
            if(discard)
            {
                toRead.ReadInt16();
                toRead.ReadInt16();
                toRead.ReadByte();
                toRead.ReadUInt16();
            }
        }
        for (int i = 0; i < 4; i++)
        {
            // Times come back at the byte's resolution, e.g. 3 becomes 36,000,000.
            if (i < ((Labyrinth)game).Times.Length)
                ((Labyrinth)game).Times[i] = (long)(toRead.ReadByte() * (12 * 100 * 10000f));
            else
                toRead.ReadByte();
        }
        ((Labyrinth)game).CountDownTimer = toRead.ReadInt64();
    }
}
