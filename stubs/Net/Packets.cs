// Stands in for XNA's Microsoft.Xna.Framework.Net.PacketWriter and PacketReader, which MonoGame
// lacks: a BinaryWriter and a BinaryReader over a memory buffer, so every Write(...) and Read...()
// overload the packet files use is the BCL's own. LocalNetworkGamer.SendData takes the written
// bytes and empties the writer; ReceiveData loads one received packet into the reader.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        /// <summary>The bytes written so far; the writer is empty afterwards.</summary>
        internal byte[] TakeBytes()
        {
            Flush();
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] bytes = stream.ToArray();
            stream.SetLength(0);
            stream.Position = 0;
            return bytes;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        /// <summary>Replaces the reader's content with one packet and reads it from the start.</summary>
        internal void Load(byte[] packet)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(packet, 0, packet.Length);
            stream.Position = 0;
        }
    }
}
