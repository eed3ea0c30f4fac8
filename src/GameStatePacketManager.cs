/*
 * Serializes the shared game state into one packet and rebuilds it on the receiving side. Read
 * must consume fields in exactly the order Write emits them: a header byte, the clock, up to four
 * player records, a state-flag byte, then the game type, seed and the active game's own packet.
 * Read passes the decoded player count on to the game packet that reads the rest of the stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

class GameStatePacketManager
{
	public static void Write(PacketWriter toAppend)
	{
		//Write the number of players and that the object continues
		byte firstByte = 0;
		// The clamped count (0 to 4) goes in the top three bits and bit 0 is set. For 3 players
		// the byte is 3 << 5 | 1 = 97.
		firstByte |= (byte)(MathHelper.Clamp(Environment.GetPlayers().GetPlayers().Count, 0, 4) << 5);
		firstByte |= 1;
		toAppend.Write(firstByte);

		//Write GameClock
		UInt64 clockTime = (UInt64)GameClock.Now;
		// UInt64.MaxValue - Int64.MaxValue is the top bit alone, so a paused clock is sent with
		// bit 63 set. Read masks that bit back off to get the time.
		clockTime |= GameClock.IsPaused() ? UInt64.MaxValue - Int64.MaxValue : 0;
		toAppend.Write(clockTime);

		//Write players
		int counter = 1;
		foreach (Player player in Environment.GetPlayers().GetPlayers())
		{
			player.GetNetworkPacket().Write(toAppend);
			// Stops after four players, to match the clamped count in the header.
			if (counter++ >= 4) break;
		}

		//Write current state
		bool countdown = false;
		bool gameover = false;
		foreach (GameWorld world in Environment.GetGames().GetGames())
		{
			if (world.gameTitle == GameTitle.CountDownScreen) countdown = true;
			else if (world.gameTitle == GameTitle.GameOverScreen) gameover = true;
		}
		// Bit 1 is set if any world is on the countdown screen, and bit 0 if any world is on the
		// game-over screen.
		toAppend.Write((byte)((countdown ? 2 : 0) | (gameover ? 1 : 0)));

		//Write action
		foreach (GameWorld world in Environment.GetGames().GetGames())
		{
			// Only the first world with one of these titles writes its type, seed and packet.
			if (world.gameTitle == GameTitle.PartyScreen || 
				world.gameTitle == GameTitle.Annex ||
				world.gameTitle == GameTitle.Falldown ||
				world.gameTitle == GameTitle.Gravitation ||
				world.gameTitle == GameTitle.Labyrinth)
			{
				toAppend.Write(world.GetGameType());
				toAppend.Write(world.Seed);
				world.packet.Write(toAppend);
				break;
			}
		}
	}

	public static void Read(PacketReader toRead)
	{
		//First byte - tells number of players and whether there are more packets
		byte thisByte = toRead.ReadByte();
		// 224 masks the top three bits, which recovers the count written by Write.
		int numberOfPlayers = ((thisByte & 224) >> 5);

		//Reads the game clock
		UInt64 clockTime = toRead.ReadUInt64();
		// The clock bytes are always read so the stream stays aligned. They are applied only when
		// a game exists and the last game is not the party screen.
		if (Environment.GetGames().GetGames().Count > 0 && 
			Environment.GetGames().GetGames().Last().gameTitle != GameTitle.PartyScreen)
		{
			GameClock.Now = (long)clockTime & Int64.MaxValue;
			if ((clockTime & (UInt64.MaxValue - Int64.MaxValue)) == UInt64.MaxValue - Int64.MaxValue)
			{
				GameClock.Pause();
			}
			else
			{
				GameClock.Unpause();
			}
		}

		//Reads the players
		List<PlayerStruct> list = new List<PlayerStruct>();
		for (int i = 0; i < numberOfPlayers; i++)
		{
			list.Add(PlayerNetworkPacket.Read(toRead, i));
		}
		Environment.GetPlayers().ClientConfigurePlayers(list);

		//Reads the current state
		byte nextByte = toRead.ReadByte();
		bool countdown = (nextByte & 2) == 2;
		bool gameover = (nextByte & 1) == 1;

		//Reads the action packaet
		int type = toRead.ReadByte();
		int seed = toRead.ReadInt32();

		// Type values other than 0 to 3 and 6 leave the title as None.
		GameTitle g = GameTitle.None;
		switch (type)
		{
			case 0: g = GameTitle.Annex;
				break;
			case 1: g = GameTitle.Falldown;
				break;
			case 2: g = GameTitle.Gravitation;
				break;
			case 3: g = GameTitle.Labyrinth;
				break;
			case 6: g = GameTitle.PartyScreen;
				break;
		}

		Environment.GetGames().ConfigureGames(g, countdown, gameover, seed);

		// After ConfigureGames, the world matching the decoded title reads the remainder of the
		// packet.
		foreach (GameWorld world in Environment.GetGames().GetGames())
		{
			if (world.gameTitle == g)
			{
				world.packet.Read(toRead, numberOfPlayers);
				break;
			}
		}
	}
}
