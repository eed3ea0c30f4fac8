/*
 * Carries the Annex game's shared state from host to clients: Write packs it and Read applies it.
 * A client runs the physics and the tiles' capture and lock checks itself, but the host's word
 * decides who owns each tile and when its countdown started. The order is a byte counting balls
 * with a player, then one record per such ball (X, Y, rotation, X velocity, Y velocity, all
 * floats), then a byte counting tiles and one record per tile: a byte holding the owner's place in
 * the player list plus one (0 for no owner) in bits 0-2 and IsLocked in bit 3, LastResetValue as
 * a short, and the time since LastResetTime as a ushort in units of 100,000 GameClock ticks.
 * Records are matched to balls and tiles by walking the local lists, so host and client must list
 * them in the same order; records beyond the local lists are read and dropped.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Net;

internal class AnnexGameStatePacket : GameStatePacket
{
    public AnnexGameStatePacket(Annex annex) : base(annex)
    {
        this.game = annex;
    }

    public override void Write(PacketWriter toAppend)
    {
        BallContainer balls = (game as Annex).GetBallContainer();
        TileContainer tiles = (game as Annex).GetTileContainer();

        List<Ball> playerBalls = PlayerBalls(balls);
        toAppend.Write((byte)playerBalls.Count);
        foreach (Ball ball in playerBalls)
        {
            WriteBallMotion(toAppend, ball);
        }

        // Annex has 98 tiles, so a byte counts them.
        toAppend.Write((byte)(tiles == null ? 0 : Math.Min(tiles.GetTiles().Count, 255)));

        if (tiles != null)
        {
            for (int i = 0; i < tiles.GetTiles().Count && i < 255; i++)
            {
                Tile tile = tiles.GetTiles()[i];

                // A player who has left the list leaves the tile unowned; with four players the
                // owner field holds 0 to 4.
                byte state = 0;
                if (tile.player != null)
                {
                    int owner = Environment.GetPlayers(false).GetPlayers().IndexOf(tile.player);
                    if (owner >= 0 && owner < 7)
                    {
                        state |= (byte)(owner + 1);
                    }
                }
                state |= (byte)(tile.IsLocked ? 8 : 0);
                toAppend.Write(state);

                // Each capture lowers the value by one from the 10, 20 or 30 the game starts with,
                // so it may go below zero; a short holds it whole.
                toAppend.Write((short)Math.Max(short.MinValue, Math.Min(tile.LastResetValue, short.MaxValue)));

                // The client's GameClock is set to the host's before this is read, so the elapsed
                // time brings back LastResetTime to within 10 ms. Rounding down keeps the client's
                // countdown from ending before the host's. A countdown lasts at most 30 s, far
                // below the 655 s the field holds.
                long elapsed = (GameClock.Now - tile.LastResetTime) / 100000;
                toAppend.Write((ushort)Math.Max(0, Math.Min(elapsed, ushort.MaxValue)));
            }
        }
    }

    public override void Read(PacketReader toRead, int players)
    {
        BallContainer balls = (game as Annex).GetBallContainer();
        TileContainer tiles = (game as Annex).GetTileContainer();

        List<Ball> playerBalls = PlayerBalls(balls);
        int count = toRead.ReadByte();

        // The host's records go, in order, to the local balls that have a player.
        for (int k = 0; k < count && k < playerBalls.Count; k++)
        {
            ReadBallMotion(toRead, playerBalls[k]);
        }
        for (int k = playerBalls.Count; k < count; k++)
        {
            for (int i = 0; i < 5; i++)
            {
                toRead.ReadSingle();
            }
        }

        count = toRead.ReadByte();

        for (int i = 0; i < count; i++)
        {
            byte state = toRead.ReadByte();
            short lastResetValue = toRead.ReadInt16();
            ushort elapsed = toRead.ReadUInt16();

            if (tiles == null || i >= tiles.GetTiles().Count)
            {
                continue;
            }
            Tile tile = tiles.GetTiles()[i];

            int owner = (state & 7) - 1;
            if (owner >= 0 && owner < Environment.GetPlayers(false).GetPlayers().Count)
            {
                tile.player = Environment.GetPlayers(false).GetPlayers()[owner];
            }
            else
            {
                tile.player = null;
            }

            // Only the lock flag is copied: the tile's own Update turns its collisions on once no
            // ball stands on it, with the lock sound and the bolts.
            tile.IsLocked = (state & 8) == 8;
            tile.LastResetValue = lastResetValue;
            tile.LastResetTime = GameClock.Now - elapsed * 100000L;
        }
    }
}
