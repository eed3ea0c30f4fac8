/*
 * Syncs the party screen's state in one byte: bits 0-1 queued game, bit 2 CanChange, bit 3
 * Switching, bit 4 Kill and bits 5-7 the current demo's OptionsIndex. Write packs the
 * PartyScreen's values, and Read unpacks them onto the receiving PartyScreen. When the received
 * queued game differs from the local one, Read first sets and resets the current demo before
 * storing the new values.
 */
using Microsoft.Xna.Framework.Net;
/// <summary>
/// This is the packet that holds information the party screen
/// </summary>
class PartyScreenPacket : GameStatePacket
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="partyScreen">The PartyScreen this packet correlates to</param>
    public PartyScreenPacket(PartyScreen partyScreen) : base(partyScreen) 
    {
        game = partyScreen;
    }

    /// <summary>
    /// Writes this packet's information
    /// </summary>
    /// <param name="toAppend"></param>
    public override void Write(PacketWriter toAppend)
    {
        byte toWrite = 0;
        toWrite |= (byte)QueuedGameConverter((game as PartyScreen).QueuedGame);
        toWrite |= (byte)((game as PartyScreen).CanChange ? 4 : 0);
        toWrite |= (byte)((game as PartyScreen).Switching ? 8 : 0);
        toWrite |= (byte)((game as PartyScreen).Kill ? 16 : 0);
        if (Environment.GetCurrentDemo() != null)
        {
            // OptionsIndex is shifted into the top three bits, so the byte cast keeps only values
            // 0 to 7. With no current demo these bits stay 0.
            toWrite |= (byte)(Environment.GetCurrentDemo().OptionsIndex << 5);
        }
        toAppend.Write(toWrite);
    }

    /// <summary>
    /// Converter and Deverter map titles to 0-3 and back: Labyrinth goes out as 2 and reads back as
    /// Labyrinth. Any title not listed maps to 0, and 0 always reads back as Gravitation.
    /// </summary>
    private int QueuedGameConverter(GameTitle input)
    {
        switch (input)
        {
            case GameTitle.Annex:
                return 1;
            case GameTitle.Labyrinth:
                return 2;
            case GameTitle.Falldown:
                return 3;
            default:
                return 0;
        }
    }


    private GameTitle QueuedGameDeverter(int input)
    {
        switch (input)
        {
            case 1:
                return GameTitle.Annex;
            case 2:
                return GameTitle.Labyrinth;
            case 3:
                return GameTitle.Falldown;
            default:
                return GameTitle.Gravitation;
        }
    }


    /// <summary>
    /// Reads this packet's information
    /// </summary>
    /// <param name="toRead"></param>
    public override void Read(PacketReader toRead, int players)
    {
        byte toAdd = toRead.ReadByte();
        GameTitle toSet = QueuedGameDeverter(toAdd & 3);
        if (toSet != (game as PartyScreen).QueuedGame)
        {
            Environment.SetCurrentDemo(toSet);
            Environment.ResetCurrentDemo(false);
        }
        (game as PartyScreen).QueuedGame = toSet;
        (game as PartyScreen).CanChange = (toAdd & 4) == 4;
        (game as PartyScreen).Switching = (toAdd & 8) == 8;
        (game as PartyScreen).Kill = (toAdd & 16) == 16;
        if (Environment.GetCurrentDemo() != null)
        {
            Environment.GetCurrentDemo().OptionsIndex = (toAdd & 224) >> 5;
        }
    }
}
