// Stands in for XNA's Microsoft.Xna.Framework.Net.NetworkGamer, LocalNetworkGamer and
// NetworkMachine, which MonoGame lacks. A NetworkGamer is a Gamer (the GamerServices stand-in's
// base class) that belongs to one NetworkSession; the local ones send and receive the packets,
// carried by their NetworkSession.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(NetworkSession session, int id, string gamertag, NetworkMachine machine)
            : base(gamertag)
        {
            Session = session;
            Id = id;
            Machine = machine;
        }

        internal NetworkSession Session { get; private set; }

        /// <summary>Given by the host, unique in the session; AllGamers is sorted by it on every copy.</summary>
        internal int Id { get; private set; }

        public NetworkMachine Machine { get; private set; }

        public bool IsLocal
        {
            get { return this is LocalNetworkGamer; }
        }

        /// <summary>The host's first gamer, who created the session.</summary>
        public bool IsHost
        {
            get { return Id == NetworkSession.HostGamerId; }
        }

        /// <summary>There is no voice chat.</summary>
        public bool IsTalking
        {
            get { return false; }
        }

        /// <summary>The gamer has left the session, or the session is disposed.</summary>
        internal void Leave()
        {
            IsDisposed = true;
        }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        private readonly Queue<KeyValuePair<NetworkGamer, byte[]>> _received = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, int id, string gamertag, NetworkMachine machine)
            : base(session, id, gamertag, machine)
        {
        }

        /// <summary>Numbers this gamer's packets, so receivers can drop one that comes late.</summary>
        internal uint LastSequence { get; set; }

        /// <summary>Sends the packet to every gamer of the session, this one included; empties data.</summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            Session.Send(this, null, data.TakeBytes());
        }

        /// <summary>Sends the packet to one gamer; empties data.</summary>
        public void SendData(PacketWriter data, SendDataOptions options, NetworkGamer recipient)
        {
            if (recipient == null)
            {
                throw new ArgumentNullException("recipient");
            }
            Session.Send(this, recipient, data.TakeBytes());
        }

        public bool IsDataAvailable
        {
            get { return _received.Count > 0; }
        }

        /// <summary>Loads the oldest received packet into data; returns its length in bytes.</summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            if (_received.Count == 0)
            {
                throw new InvalidOperationException("No packet is waiting for " + Gamertag + ".");
            }
            KeyValuePair<NetworkGamer, byte[]> packet = _received.Dequeue();
            sender = packet.Key;
            data.Load(packet.Value);
            return packet.Value.Length;
        }

        internal void Deliver(NetworkGamer sender, byte[] packet)
        {
            _received.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(sender, packet));
        }
    }

    /// <summary>One copy of the game in the session, with the gamers it brought.</summary>
    public class NetworkMachine
    {
        private readonly List<NetworkGamer> _gamers = new List<NetworkGamer>();

        internal NetworkMachine(int id, IPEndPoint endPoint)
        {
            Id = id;
            EndPoint = endPoint;
            Gamers = _gamers.AsReadOnly();
        }

        public ReadOnlyCollection<NetworkGamer> Gamers { get; private set; }

        internal int Id { get; private set; }

        /// <summary>Where this copy's socket is; the host knows every copy's, a client only the host's.</summary>
        internal IPEndPoint EndPoint { get; private set; }

        /// <summary>When the host last heard from this copy.</summary>
        internal DateTime LastHeard { get; set; }

        internal List<NetworkGamer> GamerList
        {
            get { return _gamers; }
        }
    }
}
