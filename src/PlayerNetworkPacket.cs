/// <summary>
/// Holds methods for each respective game to write/read network packets 
/// for each player
/// </summary>
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
#endregion


/// <summary>
/// Writes one Player as a 16-bit info word, the total score and, when the player has a controller,
/// a 32-bit input word. Read decodes the same order into a PlayerStruct.
/// </summary>
public class PlayerNetworkPacket
{
    #region Private Data Members

    private Player _p;

    #endregion Private Data Members

    #region Instance Creation

    
    public PlayerNetworkPacket(Player p)
    {
        _p = p;
    }
       

    #endregion Instance Creation

    #region Read and Writes
    /// <summary>
    /// Used to write a player packet
    /// </summary>
    /// <param name="toAppend">The packet being written</param>
    public void Write(PacketWriter toAppend)
    {
        // Bit layout: bits 0-1 session gamer index, 2-3 local index, 4 dying, 5 ready, 6-8
        // colorIndex, 9-15 Score. For example, session index 1, local index 2, ready, colour 3 and
        // score 5 give 1 + 8 + 32 + 192 + 2560 = 2793.
        ushort toAdd = 0;
        if (_p.GetGamer() != null)
        {
            if (_p.GetGamer() is NetworkGamer)
            {
                toAdd |= (ushort)(Environment.GetNetworkSession().AllGamers.IndexOf(_p.GetGamer() as NetworkGamer) & 3);
            }
            else if(_p.GetGamer() != null)
            {
                // A gamer that is not a NetworkGamer gets its session index by matching its
                // gamertag against AllGamers in order.
                int i=0;
                foreach(NetworkGamer gamer in Environment.GetNetworkSession().AllGamers)
                {
                    if (gamer.Gamertag.Equals(_p.GetGamer().Gamertag))
                    {
                        toAdd |= (ushort)(i & 3);
                        break;
                    }
                    i++;
                }
            }
        }
        toAdd |= (ushort)((_p.GetLocalIndex() & 3) << 2);
        toAdd |= (ushort)((_p.IsDying ? 1 : 0) << 4);
        toAdd |= (ushort)((_p.IsReady ? 1 : 0) << 5);
        toAdd |= (ushort)((_p.colorIndex) << 6);
        toAdd |= (ushort)((_p.Score) << 9);
        // All bits set marks a player without a controller. Write then omits the input word, and
        // Read skips reading it.
        if (_p.GetController() == null)
            toAdd = 65535;
        toAppend.Write(toAdd);
        toAppend.Write(_p.totalScore);
        if (_p.GetController() != null)
        {
            // Write the controller input with the bot and host kill flags
            toAppend.Write((uint)(_p.GetController().Packet | (_p.IsBot ? (1 << 31) : 0) | (_p.HostKillOverwrite ? (1 << 30) : 0)));
        }
    }

    /// <summary>
    /// This will return a struct containing the packet information for
    /// the players
    /// </summary>
    /// <param name="toRead">The packet holding the information</param>
    /// <param name="index">The player index to know which player to 
    /// write the PlayerStruct to</param>
    /// <returns>PlayerStruct containing pertinent information for
    /// the respective player</returns>
    public static PlayerStruct Read(PacketReader toRead, int index)
    {
        ushort playerInfo = 0;
        uint controllerInfo = 0;
        uint totalScore = 0;
        try
        {
            playerInfo = toRead.ReadUInt16();
            totalScore = toRead.ReadUInt32();
            controllerInfo = 0;
            if (playerInfo != 65535)
                controllerInfo = toRead.ReadUInt32();
        }
        catch
        {
            // A packet that cannot be read in full yields a default struct instead of an
            // exception.
            return new PlayerStruct(0, 0, 0, false, false, 0, 0, true, 0, 0);
        }
        // Bit 30 of the input word carries the host-kill flag, and receiving it ends the network
        // session before the struct is built.
        if ((controllerInfo & (1u << 30)) == (1u << 30))
            Environment.KillNetworkSession();
        return new PlayerStruct(index, playerInfo & 3, (playerInfo & 12) >> 2, (playerInfo & 16) == 16,
            (playerInfo & 32) == 32, (byte)((playerInfo & 448) >> 6), (byte)((playerInfo & 65024) >> 9),
            (controllerInfo & (1u << 31)) == (1u << 31), controllerInfo, totalScore);
    }

    #endregion Read and Writes
}
