// Replacement for the small types of Microsoft.Xna.Framework.Net: options, found sessions, event arguments.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked
    }

    [Flags]
    public enum SendDataOptions
    {
        None = 0,
        Reliable = 1,
        InOrder = 2,
        ReliableInOrder = Reliable | InOrder
    }

    /// <summary>
    /// Empty in this stub, unlike XNA's NetworkSessionProperties, which holds a fixed set of
    /// nullable integer values by index for hosts to set and searches to match.
    /// </summary>
    public class NetworkSessionProperties
    {
    }

    public class QualityOfService
    {
        internal QualityOfService(TimeSpan averageRoundtripTime)
        {
            AverageRoundtripTime = averageRoundtripTime;
        }

        public TimeSpan AverageRoundtripTime { get; private set; }
    }

    /// <summary>A session that answered NetworkSession.Find, with the address to join it at.</summary>
    public class AvailableNetworkSession
    {
        internal readonly IPEndPoint EndPoint;

        internal AvailableNetworkSession(IPEndPoint endPoint, string hostGamertag, int currentGamerCount, TimeSpan roundtripTime)
        {
            EndPoint = endPoint;
            HostGamertag = hostGamertag;
            CurrentGamerCount = currentGamerCount;
            QualityOfService = new QualityOfService(roundtripTime);
            SessionProperties = new NetworkSessionProperties();
        }

        public string HostGamertag { get; private set; }
        public int CurrentGamerCount { get; private set; }
        public QualityOfService QualityOfService { get; private set; }
        public NetworkSessionProperties SessionProperties { get; private set; }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        public GamerLeftEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; private set; }
    }

    /// <summary>
    /// Carries no end reason in this stub, unlike XNA's class, which gives one through EndReason.
    /// </summary>
    public class NetworkSessionEndedEventArgs : EventArgs
    {
    }
}
