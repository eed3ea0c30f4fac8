// Stands in for XNA's Microsoft.Xna.Framework.Net.NetworkSession (System Link and Xbox LIVE
// sessions), which MonoGame lacks. It carries a session between copies of the game on this machine
// over UDP:
// - the host binds the first free port of [PARTYGAME_NET_PORT, PARTYGAME_NET_PORT + 8) on the
//   address PARTYGAME_NET_ADDRESS (a host name or address; default "localhost", resolved by Dns;
//   default port 3074); a joining copy binds any free port on the same address;
// - Find asks every port of that range and lists the hosts that answer with their session
//   (state, gamers, SessionProperties); Join asks the host to take this copy's signed-in gamers;
// - the host sends every client the session's gamers on each Update, relays packets between the
//   clients, and tells them when it leaves. A copy silent for 10 seconds is dropped.
// Events (GamerJoined, GamerLeft, SessionEnded) are raised from Update, on the thread calling it.
// Invites belong to Xbox LIVE: nothing ever invites here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class NetworkSession : IDisposable
    {
        #region Settings and wire format

        private const int PortCount = 8;
        private static readonly TimeSpan SilenceTimeout = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan FindTime = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan JoinTime = TimeSpan.FromMilliseconds(1200);
        private static readonly TimeSpan ResendTime = TimeSpan.FromMilliseconds(200);

        internal const int HostGamerId = 0;
        private const int HostMachineId = 0;
        private const int ToEveryone = -1;

        private const byte Magic = 0x58;

        private enum Message : byte
        {
            Query,          // finder -> every port: session type
            SessionInfo,    // host -> finder: session description
            JoinRequest,    // client -> host: gamertags
            JoinAccepted,   // host -> client: client's machine id, session description
            JoinRefused,    // host -> client
            Roster,         // host -> clients, each Update: session description
            Alive,          // client -> host, each Update
            Leave,          // client -> host
            End,            // host -> clients
            Data,           // sender id, recipient id, sequence, packet
        }

        private static IPAddress _address;

        /// <summary>PARTYGAME_NET_ADDRESS resolved (an IPv4 address first), or the loopback address.</summary>
        private static IPAddress Address
        {
            get
            {
                if (_address == null)
                {
                    string name = System.Environment.GetEnvironmentVariable("PARTYGAME_NET_ADDRESS");
                    try
                    {
                        IPAddress[] addresses = Dns.GetHostAddresses(string.IsNullOrEmpty(name) ? "localhost" : name);
                        _address = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses[0];
                    }
                    catch (Exception)
                    {
                        _address = IPAddress.Loopback;
                    }
                }
                return _address;
            }
        }

        /// <summary>PARTYGAME_NET_PORT, or 3074; the hosts use this port and the next seven.</summary>
        private static int BasePort
        {
            get
            {
                int port;
                string text = System.Environment.GetEnvironmentVariable("PARTYGAME_NET_PORT");
                return int.TryParse(text, out port) && port > 0 && port + PortCount <= IPEndPoint.MaxPort ? port : 3074;
            }
        }

        private static byte[] Datagram(Message message, Action<BinaryWriter> writeBody)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(Magic);
                writer.Write((byte)message);
                if (writeBody != null)
                {
                    writeBody(writer);
                }
            }
            return stream.ToArray();
        }

        /// <summary>Opens a datagram of this protocol: the reader stands after its header.</summary>
        private static bool TryOpen(byte[] datagram, out Message message, out BinaryReader reader)
        {
            message = default(Message);
            reader = null;
            if (datagram.Length < 2 || datagram[0] != Magic)
            {
                return false;
            }
            message = (Message)datagram[1];
            reader = new BinaryReader(new MemoryStream(datagram, 2, datagram.Length - 2));
            return true;
        }

        /// <summary>The next datagram, or null when the socket reports an error instead (a peer's
        /// closed port answers with one).</summary>
        private static byte[] Receive(UdpClient socket, out IPEndPoint from)
        {
            from = null;
            try
            {
                return socket.Receive(ref from);
            }
            catch (SocketException)
            {
                return null;
            }
        }

        private static void WriteGamertags(BinaryWriter writer, List<string> gamertags)
        {
            writer.Write(gamertags.Count);
            foreach (string gamertag in gamertags)
            {
                writer.Write(gamertag);
            }
        }

        /// <summary>The gamertags of this copy's signed-in gamers, at most max of them.</summary>
        private static List<string> SignedInGamertags(int max)
        {
            List<string> gamertags = new List<string>();
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer != null && gamertags.Count < max)
                {
                    gamertags.Add(gamer.Gamertag);
                }
            }
            if (gamertags.Count == 0)
            {
                throw new InvalidOperationException("No gamer is signed in.");
            }
            return gamertags;
        }

        #endregion

        #region Creating, finding and joining

        /// <summary>
        /// No range check is made on maxLocalGamers or maxGamers here. XNA's Create takes 1 to 4
        /// local gamers and 2 to 31 gamers, and throws ArgumentOutOfRangeException outside those
        /// ranges.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            List<string> gamertags = SignedInGamertags(maxLocalGamers);
            NetworkSession session = new NetworkSession(sessionType, maxGamers, BindHostPort(), null);
            NetworkMachine machine = session.AddMachine(HostMachineId, null);
            foreach (string gamertag in gamertags)
            {
                session.AddGamer(session._nextGamerId++, machine, gamertag);
            }
            return session;
        }

        private static UdpClient BindHostPort()
        {
            for (int port = BasePort; port < BasePort + PortCount; port++)
            {
                try
                {
                    return new UdpClient(new IPEndPoint(Address, port));
                }
                catch (SocketException)
                {
                    // Another copy hosts on this port.
                }
            }
            throw new InvalidOperationException("No free port to host on, " + Address + " " + BasePort + "-" + (BasePort + PortCount - 1) + ".");
        }

        /// <summary>Asks every host port for a session of this type; blocks for half a second.</summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            byte[] query = Datagram(Message.Query, w => w.Write((byte)sessionType));
            using (UdpClient socket = new UdpClient(new IPEndPoint(Address, 0)))
            {
                DateTime end = DateTime.UtcNow + FindTime;
                DateTime nextQuery = DateTime.UtcNow;
                while (DateTime.UtcNow < end)
                {
                    if (DateTime.UtcNow >= nextQuery)
                    {
                        for (int port = BasePort; port < BasePort + PortCount; port++)
                        {
                            socket.Send(query, query.Length, new IPEndPoint(Address, port));
                        }
                        nextQuery = DateTime.UtcNow + ResendTime;
                    }
                    if (!socket.Client.Poll(20000, SelectMode.SelectRead))
                    {
                        continue;
                    }
                    IPEndPoint from;
                    byte[] datagram = Receive(socket, out from);
                    Message message;
                    BinaryReader reader;
                    if (datagram == null || !TryOpen(datagram, out message, out reader) || message != Message.SessionInfo
                        || found.Exists(s => s.HostEndPoint.Equals(from)))
                    {
                        continue;
                    }
                    SessionDescription description = SessionDescription.Read(reader);
                    if (description.Type == sessionType && description.Properties.Matches(searchProperties))
                    {
                        found.Add(new AvailableNetworkSession(from, description, maxLocalGamers));
                    }
                }
            }
            return new AvailableNetworkSessionCollection(found);
        }

        /// <summary>Asks the host to take this copy's signed-in gamers; blocks until it answers.</summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            List<string> gamertags = SignedInGamertags(availableSession.MaxLocalGamers);
            NetworkSession session = new NetworkSession(availableSession.Description.Type, availableSession.Description.MaxGamers,
                new UdpClient(new IPEndPoint(Address, 0)), availableSession.HostEndPoint);
            try
            {
                session.AskToJoin(gamertags);
            }
            catch
            {
                session._socket.Close();
                throw;
            }
            return session;
        }

        private void AskToJoin(List<string> gamertags)
        {
            byte[] request = Datagram(Message.JoinRequest, w => WriteGamertags(w, gamertags));
            DateTime giveUp = DateTime.UtcNow + JoinTime;
            while (DateTime.UtcNow < giveUp)
            {
                _socket.Send(request, request.Length, _hostEndPoint);
                DateTime resend = DateTime.UtcNow + ResendTime;
                while (DateTime.UtcNow < resend && _socket.Client.Poll(20000, SelectMode.SelectRead))
                {
                    IPEndPoint from;
                    byte[] datagram = Receive(_socket, out from);
                    Message message;
                    BinaryReader reader;
                    if (datagram == null || !from.Equals(_hostEndPoint) || !TryOpen(datagram, out message, out reader))
                    {
                        continue;
                    }
                    if (message == Message.JoinRefused)
                    {
                        // Here a refusal throws InvalidOperationException, and a host that never
                        // answers throws TimeoutException below. XNA's Join reports such failures
                        // with NetworkSessionJoinException.
                        throw new InvalidOperationException("The host refused: its session is full or playing.");
                    }
                    if (message == Message.JoinAccepted)
                    {
                        _machineId = reader.ReadInt32();
                        _hostLastHeard = DateTime.UtcNow;
                        Apply(SessionDescription.Read(reader));
                        return;
                    }
                }
            }
            throw new TimeoutException("The host at " + _hostEndPoint + " did not answer.");
        }

        /// <summary>Invites come from Xbox LIVE, which is not here: there is never one to accept.</summary>
        public static NetworkSession JoinInvited(int maxLocalGamers)
        {
            throw new InvalidOperationException("No invite is pending.");
        }

        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;

        #endregion

        #region State

        private readonly UdpClient _socket;
        private readonly NetworkSessionType _type;
        private readonly int _maxGamers;
        private readonly IPEndPoint _hostEndPoint;          // null on the host
        private DateTime _hostLastHeard;
        private int _machineId = HostMachineId;             // this copy's machine
        private int _nextGamerId = HostGamerId;             // host only
        private int _nextMachineId = HostMachineId + 1;     // host only
        private readonly List<NetworkMachine> _machines = new List<NetworkMachine>();
        private readonly List<NetworkGamer> _allGamers = new List<NetworkGamer>();
        private readonly List<LocalNetworkGamer> _localGamers = new List<LocalNetworkGamer>();
        private readonly List<NetworkGamer> _remoteGamers = new List<NetworkGamer>();
        private readonly Dictionary<int, uint> _lastSequenceFrom = new Dictionary<int, uint>();
        private readonly Queue<Action> _events = new Queue<Action>();
        private bool _ended;
        private bool _disposed;

        private NetworkSession(NetworkSessionType type, int maxGamers, UdpClient socket, IPEndPoint hostEndPoint)
        {
            _type = type;
            _maxGamers = maxGamers;
            _socket = socket;
            _hostEndPoint = hostEndPoint;
            SessionState = NetworkSessionState.Lobby;
            SessionProperties = new NetworkSessionProperties();
            AllGamers = _allGamers.AsReadOnly();
            LocalGamers = _localGamers.AsReadOnly();
            RemoteGamers = _remoteGamers.AsReadOnly();
        }

        /// <summary>Every gamer, sorted by the id the host gave, so an index means the same gamer on every copy.</summary>
        public ReadOnlyCollection<NetworkGamer> AllGamers { get; private set; }

        public ReadOnlyCollection<LocalNetworkGamer> LocalGamers { get; private set; }

        public ReadOnlyCollection<NetworkGamer> RemoteGamers { get; private set; }

        public NetworkGamer Host
        {
            get { return _allGamers.Find(g => g.IsHost); }
        }

        public bool IsHost
        {
            get { return _hostEndPoint == null; }
        }

        public NetworkSessionState SessionState { get; private set; }

        /// <summary>Set by the host; published to Find and to the joined copies.</summary>
        public NetworkSessionProperties SessionProperties { get; private set; }

        /// <summary>Kept, but the host leaving ends the session: no other copy takes over.</summary>
        public bool AllowHostMigration { get; set; }

        /// <summary>When false, the session can be found and joined only in the Lobby state.</summary>
        public bool AllowJoinInProgress { get; set; }

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;

        public event EventHandler<GamerLeftEventArgs> GamerLeft;

        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        /// <summary>
        /// Only the state changes here, with no check of the caller or the current state and no
        /// GameStarted event. XNA's StartGame is the host's, moves a Lobby session to Playing and
        /// raises GameStarted on every machine. On a client, the change here lasts only until the
        /// next roster from the host overwrites it in Apply.
        /// </summary>
        public void StartGame()
        {
            SessionState = NetworkSessionState.Playing;
        }

        /// <summary>
        /// Likewise no GameEnded event is raised and neither the caller nor the state is checked,
        /// unlike XNA's EndGame, which is the host's and moves a Playing session back to Lobby.
        /// </summary>
        public void EndGame()
        {
            SessionState = NetworkSessionState.Lobby;
        }

        /// <summary>Brings one more signed-in gamer of this copy into the session.</summary>
        public void AddLocalGamer(SignedInGamer gamer)
        {
            if (IsHost)
            {
                NetworkMachine machine = FindMachine(HostMachineId);
                if (!machine.GamerList.Exists(g => g.Gamertag == gamer.Gamertag))
                {
                    AddGamer(_nextGamerId++, machine, gamer.Gamertag);
                }
            }
            else
            {
                Send(_hostEndPoint, Datagram(Message.JoinRequest, w => WriteGamertags(w, new List<string> { gamer.Gamertag })));
            }
        }

        private bool Joinable(int newGamers)
        {
            return SessionState != NetworkSessionState.Ended
                && (SessionState == NetworkSessionState.Lobby || AllowJoinInProgress)
                && _allGamers.Count + newGamers <= _maxGamers;
        }

        private SessionDescription Describe()
        {
            SessionDescription description = new SessionDescription();
            description.Type = _type;
            description.State = SessionState;
            description.MaxGamers = _maxGamers;
            description.AllowJoinInProgress = AllowJoinInProgress;
            description.Properties.CopyFrom(SessionProperties);
            foreach (NetworkGamer gamer in _allGamers)
            {
                description.Gamers.Add(new SessionDescription.Entry(gamer.Id, gamer.Machine.Id, gamer.Gamertag));
            }
            return description;
        }

        /// <summary>A client takes the host's description: state, properties, gamers come and gone.</summary>
        private void Apply(SessionDescription description)
        {
            SessionState = description.State;
            AllowJoinInProgress = description.AllowJoinInProgress;
            SessionProperties.CopyFrom(description.Properties);
            foreach (NetworkGamer gamer in _allGamers.ToArray())
            {
                if (!description.Gamers.Exists(e => e.Id == gamer.Id))
                {
                    RemoveGamer(gamer);
                }
            }
            foreach (SessionDescription.Entry entry in description.Gamers)
            {
                if (!_allGamers.Exists(g => g.Id == entry.Id))
                {
                    AddGamer(entry.Id, FindMachine(entry.MachineId) ?? AddMachine(entry.MachineId, null), entry.Gamertag);
                }
            }
            if (_localGamers.Count == 0)
            {
                EndSession(NetworkSessionEndReason.Disconnected);
            }
        }

        private NetworkMachine FindMachine(int id)
        {
            return _machines.Find(m => m.Id == id);
        }

        private NetworkMachine AddMachine(int id, IPEndPoint endPoint)
        {
            NetworkMachine machine = new NetworkMachine(id, endPoint);
            machine.LastHeard = DateTime.UtcNow;
            _machines.Add(machine);
            return machine;
        }

        private void AddGamer(int id, NetworkMachine machine, string gamertag)
        {
            NetworkGamer gamer;
            if (machine.Id == _machineId)
            {
                LocalNetworkGamer local = new LocalNetworkGamer(this, id, gamertag, machine);
                _localGamers.Add(local);
                gamer = local;
            }
            else
            {
                gamer = new NetworkGamer(this, id, gamertag, machine);
                _remoteGamers.Add(gamer);
            }
            machine.GamerList.Add(gamer);
            int index = _allGamers.FindIndex(g => g.Id > id);
            _allGamers.Insert(index < 0 ? _allGamers.Count : index, gamer);
            _events.Enqueue(() => { if (GamerJoined != null) GamerJoined(this, new GamerJoinedEventArgs(gamer)); });
        }

        private void RemoveGamer(NetworkGamer gamer)
        {
            _allGamers.Remove(gamer);
            _remoteGamers.Remove(gamer);
            _localGamers.Remove(gamer as LocalNetworkGamer);
            gamer.Machine.GamerList.Remove(gamer);
            if (gamer.Machine.GamerList.Count == 0)
            {
                _machines.Remove(gamer.Machine);
            }
            gamer.Leave();
            _events.Enqueue(() => { if (GamerLeft != null) GamerLeft(this, new GamerLeftEventArgs(gamer)); });
        }

        private void EndSession(NetworkSessionEndReason reason)
        {
            if (!_ended)
            {
                _ended = true;
                SessionState = NetworkSessionState.Ended;
                _events.Enqueue(() => { if (SessionEnded != null) SessionEnded(this, new NetworkSessionEndedEventArgs(reason)); });
            }
        }

        #endregion

        #region Update and Dispose

        /// <summary>
        /// Reads what arrived, drops copies fallen silent, tells the others this copy is here, then
        /// raises the events. Join is called on a worker thread that hooks the handlers only after
        /// it returns, so the events wait until some handler is hooked.
        /// </summary>
        public void Update()
        {
            if (_disposed)
            {
                return;
            }
            while (!_disposed && _socket.Available > 0)
            {
                IPEndPoint from;
                byte[] datagram = Receive(_socket, out from);
                if (datagram == null)
                {
                    continue;
                }
                try
                {
                    Handle(datagram, from);
                }
                catch (IOException)
                {
                    // A datagram cut short is dropped.
                }
            }

            DateTime now = DateTime.UtcNow;
            if (IsHost)
            {
                foreach (NetworkMachine machine in _machines.ToArray())
                {
                    if (machine.Id != HostMachineId && now - machine.LastHeard > SilenceTimeout)
                    {
                        foreach (NetworkGamer gamer in machine.GamerList.ToArray())
                        {
                            RemoveGamer(gamer);
                        }
                    }
                }
                byte[] roster = Datagram(Message.Roster, Describe().Write);
                foreach (NetworkMachine machine in _machines)
                {
                    if (machine.Id != HostMachineId)
                    {
                        Send(machine.EndPoint, roster);
                    }
                }
            }
            else if (!_ended)
            {
                if (now - _hostLastHeard > SilenceTimeout)
                {
                    EndSession(NetworkSessionEndReason.Disconnected);
                }
                Send(_hostEndPoint, Datagram(Message.Alive, null));
            }

            while (!_disposed && _events.Count > 0 && (GamerJoined != null || GamerLeft != null || SessionEnded != null))
            {
                _events.Dequeue()();
            }
        }

        private void Handle(byte[] datagram, IPEndPoint from)
        {
            Message message;
            BinaryReader reader;
            if (!TryOpen(datagram, out message, out reader))
            {
                return;
            }
            if (IsHost)
            {
                HandleAsHost(message, reader, datagram, from);
            }
            else if (from.Equals(_hostEndPoint) && !_ended)
            {
                _hostLastHeard = DateTime.UtcNow;
                if (message == Message.Roster)
                {
                    Apply(SessionDescription.Read(reader));
                }
                else if (message == Message.End)
                {
                    EndSession(NetworkSessionEndReason.HostEndedSession);
                }
                else if (message == Message.Data)
                {
                    ReceiveData(reader, datagram, null);
                }
            }
        }

        private void HandleAsHost(Message message, BinaryReader reader, byte[] datagram, IPEndPoint from)
        {
            NetworkMachine machine = _machines.Find(m => from.Equals(m.EndPoint));
            if (machine != null)
            {
                machine.LastHeard = DateTime.UtcNow;
            }
            switch (message)
            {
                case Message.Query:
                    if ((NetworkSessionType)reader.ReadByte() == _type && Joinable(1))
                    {
                        Send(from, Datagram(Message.SessionInfo, Describe().Write));
                    }
                    break;
                case Message.JoinRequest:
                    List<string> gamertags = new List<string>();
                    for (int count = reader.ReadInt32(); count > 0; count--)
                    {
                        string gamertag = reader.ReadString();
                        if (machine == null || !machine.GamerList.Exists(g => g.Gamertag == gamertag))
                        {
                            gamertags.Add(gamertag);
                        }
                    }
                    // A repeated request from a copy already in the session is answered again.
                    if (gamertags.Count > 0 && !Joinable(gamertags.Count))
                    {
                        Send(from, Datagram(Message.JoinRefused, null));
                        break;
                    }
                    if (machine == null)
                    {
                        machine = AddMachine(_nextMachineId++, from);
                    }
                    foreach (string gamertag in gamertags)
                    {
                        AddGamer(_nextGamerId++, machine, gamertag);
                    }
                    int machineId = machine.Id;
                    Send(from, Datagram(Message.JoinAccepted, w => { w.Write(machineId); Describe().Write(w); }));
                    break;
                case Message.Leave:
                    if (machine != null)
                    {
                        foreach (NetworkGamer gamer in machine.GamerList.ToArray())
                        {
                            RemoveGamer(gamer);
                        }
                    }
                    break;
                case Message.Data:
                    if (machine != null)
                    {
                        ReceiveData(reader, datagram, machine);
                    }
                    break;
            }
        }

        /// <summary>
        /// Ends this copy's part: the host tells the others the session is over, a client tells
        /// the host it leaves. Every gamer of the session is disposed.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            if (IsHost)
            {
                byte[] end = Datagram(Message.End, null);
                foreach (NetworkMachine machine in _machines)
                {
                    if (machine.Id != HostMachineId)
                    {
                        // Twice, as nothing answers it.
                        Send(machine.EndPoint, end);
                        Send(machine.EndPoint, end);
                    }
                }
            }
            else if (!_ended)
            {
                Send(_hostEndPoint, Datagram(Message.Leave, null));
            }
            _disposed = true;
            _socket.Close();
            foreach (NetworkGamer gamer in _allGamers)
            {
                gamer.Leave();
            }
            _events.Clear();
        }

        #endregion

        #region Packets

        private void Send(IPEndPoint to, byte[] datagram)
        {
            try
            {
                _socket.Send(datagram, datagram.Length, to);
            }
            catch (SocketException)
            {
                // The other copy is gone; its silence will drop it.
            }
        }

        /// <summary>
        /// LocalNetworkGamer.SendData: local recipients get the packet at once; the host sends it
        /// to the copies with a recipient, a client sends it to the host, which passes it on.
        /// </summary>
        internal void Send(LocalNetworkGamer sender, NetworkGamer recipient, byte[] packet)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("NetworkSession");
            }
            int recipientId = recipient == null ? ToEveryone : recipient.Id;
            Deliver(sender, recipientId, packet);
            if (recipient != null && recipient.IsLocal)
            {
                return;
            }
            // Each packet leaves in a single datagram that is never resent, so a lost one is gone.
            // XNA's SendDataOptions.Reliable resends a packet until it arrives.
            uint sequence = ++sender.LastSequence;
            byte[] datagram = Datagram(Message.Data, w =>
            {
                w.Write(sender.Id);
                w.Write(recipientId);
                w.Write(sequence);
                w.Write(packet);
            });
            if (IsHost)
            {
                foreach (NetworkMachine machine in _machines)
                {
                    if (machine.Id != HostMachineId && (recipient == null || recipient.Machine == machine))
                    {
                        Send(machine.EndPoint, datagram);
                    }
                }
            }
            else
            {
                Send(_hostEndPoint, datagram);
            }
        }

        /// <summary>A data datagram from another copy (fromMachine: the client it came from, on the host).</summary>
        private void ReceiveData(BinaryReader reader, byte[] datagram, NetworkMachine fromMachine)
        {
            int senderId = reader.ReadInt32();
            int recipientId = reader.ReadInt32();
            uint sequence = reader.ReadUInt32();
            byte[] packet = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
            NetworkGamer sender = _allGamers.Find(g => g.Id == senderId);
            if (sender == null || (fromMachine != null && sender.Machine != fromMachine))
            {
                return;
            }
            // In order: a packet older than one already taken from this sender is dropped.
            uint last;
            if (_lastSequenceFrom.TryGetValue(senderId, out last) && sequence <= last)
            {
                return;
            }
            _lastSequenceFrom[senderId] = sequence;
            Deliver(sender, recipientId, packet);
            if (IsHost)
            {
                foreach (NetworkMachine machine in _machines)
                {
                    if (machine.Id != HostMachineId && machine != fromMachine
                        && (recipientId == ToEveryone || machine.GamerList.Exists(g => g.Id == recipientId)))
                    {
                        Send(machine.EndPoint, datagram);
                    }
                }
            }
        }

        private void Deliver(NetworkGamer sender, int recipientId, byte[] packet)
        {
            foreach (LocalNetworkGamer gamer in _localGamers)
            {
                if (recipientId == ToEveryone || gamer.Id == recipientId)
                {
                    gamer.Deliver(sender, packet);
                }
            }
        }

        #endregion
    }

    /// <summary>What a host tells about its session: to Find, to a joining copy, and on each Update.</summary>
    internal sealed class SessionDescription
    {
        internal struct Entry
        {
            public readonly int Id;
            public readonly int MachineId;
            public readonly string Gamertag;

            public Entry(int id, int machineId, string gamertag)
            {
                Id = id;
                MachineId = machineId;
                Gamertag = gamertag;
            }
        }

        public NetworkSessionType Type;
        public NetworkSessionState State;
        public int MaxGamers;
        public bool AllowJoinInProgress;
        public readonly NetworkSessionProperties Properties = new NetworkSessionProperties();
        public readonly List<Entry> Gamers = new List<Entry>();

        public void Write(BinaryWriter writer)
        {
            writer.Write((byte)Type);
            writer.Write((byte)State);
            writer.Write(MaxGamers);
            writer.Write(AllowJoinInProgress);
            Properties.Write(writer);
            writer.Write(Gamers.Count);
            foreach (Entry entry in Gamers)
            {
                writer.Write(entry.Id);
                writer.Write(entry.MachineId);
                writer.Write(entry.Gamertag);
            }
        }

        public static SessionDescription Read(BinaryReader reader)
        {
            SessionDescription description = new SessionDescription();
            description.Type = (NetworkSessionType)reader.ReadByte();
            description.State = (NetworkSessionState)reader.ReadByte();
            description.MaxGamers = reader.ReadInt32();
            description.AllowJoinInProgress = reader.ReadBoolean();
            description.Properties.Read(reader);
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                description.Gamers.Add(new Entry(reader.ReadInt32(), reader.ReadInt32(), reader.ReadString()));
            }
            return description;
        }
    }
}
