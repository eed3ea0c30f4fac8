// Stands in for the small types of XNA's Microsoft.Xna.Framework.Net, which MonoGame lacks: the
// session enums, the event arguments, the session properties and the list NetworkSession.Find
// returns. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        SystemLink = 1,
        PlayerMatch = 2,
    }

    public enum NetworkSessionState
    {
        Lobby,
        Playing,
        Ended,
    }

    public enum NetworkSessionEndReason
    {
        /// <summary>The host left the session.</summary>
        HostEndedSession,
        /// <summary>The host fell silent, or no longer lists this copy's gamers.</summary>
        Disconnected,
    }

    /// <summary>Every packet travels in order: one that arrives after a later one is dropped.</summary>
    public enum SendDataOptions
    {
        InOrder = 2,
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        internal GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }

        public NetworkGamer Gamer { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        internal GamerLeftEventArgs(NetworkGamer gamer) { Gamer = gamer; }

        public NetworkGamer Gamer { get; private set; }
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
        internal NetworkSessionEndedEventArgs(NetworkSessionEndReason endReason) { EndReason = endReason; }

        public NetworkSessionEndReason EndReason { get; private set; }
    }

    /// <summary>Invites come from Xbox LIVE, which is not here: nothing ever raises InviteAccepted.</summary>
    public class InviteAcceptedEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }

        public bool IsCurrentSession { get; private set; }
    }

    /// <summary>
    /// Eight integers, each unset (null) until the host sets it. The host publishes them with the
    /// session, so NetworkSession.Find and the joined copies see the host's values.
    /// </summary>
    public class NetworkSessionProperties
    {
        private readonly int?[] _values = new int?[8];

        public int Count
        {
            get { return _values.Length; }
        }

        public int? this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        /// <summary>True when every value set in search is the same here.</summary>
        internal bool Matches(NetworkSessionProperties search)
        {
            if (search == null)
            {
                return true;
            }
            for (int i = 0; i < _values.Length; i++)
            {
                if (search._values[i] != null && search._values[i] != _values[i])
                {
                    return false;
                }
            }
            return true;
        }

        internal void CopyFrom(NetworkSessionProperties other)
        {
            Array.Copy(other._values, _values, _values.Length);
        }

        internal void Write(BinaryWriter writer)
        {
            foreach (int? value in _values)
            {
                writer.Write(value.HasValue);
                writer.Write(value ?? 0);
            }
        }

        internal void Read(BinaryReader reader)
        {
            for (int i = 0; i < _values.Length; i++)
            {
                bool hasValue = reader.ReadBoolean();
                int value = reader.ReadInt32();
                _values[i] = hasValue ? value : (int?)null;
            }
        }
    }

    /// <summary>A session another copy hosts, as its host described it to NetworkSession.Find.</summary>
    public class AvailableNetworkSession
    {
        internal AvailableNetworkSession(IPEndPoint hostEndPoint, SessionDescription description, int maxLocalGamers)
        {
            HostEndPoint = hostEndPoint;
            Description = description;
            MaxLocalGamers = maxLocalGamers;
        }

        internal IPEndPoint HostEndPoint { get; private set; }

        internal SessionDescription Description { get; private set; }

        internal int MaxLocalGamers { get; private set; }

        public NetworkSessionProperties SessionProperties
        {
            get { return Description.Properties; }
        }
    }

    /// <summary>What NetworkSession.Find returns. It holds no socket; Dispose has nothing to free.</summary>
    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }

        public void Dispose()
        {
        }
    }
}
