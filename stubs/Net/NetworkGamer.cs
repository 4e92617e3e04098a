// Replacement for Microsoft.Xna.Framework.Net.NetworkGamer/LocalNetworkGamer: the gamers of a TCP session.
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkGamer : Gamer
    {
        /// <summary>The session-wide id the host gave this gamer (the host's own gamer is 0).</summary>
        internal readonly int Id;

        internal NetworkGamer(string gamertag, int id)
            : base(gamertag)
        {
            Id = id;
        }

        public bool IsLocal
        {
            get { return this is LocalNetworkGamer; }
        }
    }

    /// <summary>The signed-in profile's gamer in the session: it sends and receives the packets.</summary>
    public class LocalNetworkGamer : NetworkGamer
    {
        private readonly NetworkSession session;

        /// <summary>Packets handed over by NetworkSession.Update, oldest first.</summary>
        internal readonly Queue<KeyValuePair<NetworkGamer, byte[]>> Inbox = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, string gamertag, int id)
            : base(gamertag, id)
        {
            this.session = session;
        }

        public bool IsDataAvailable
        {
            get { return Inbox.Count > 0; }
        }

        /// <summary>Fills the reader with the next packet and returns its length.</summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> packet = Inbox.Dequeue();
            sender = packet.Key;
            data.Fill(packet.Value);
            return packet.Value.Length;
        }

        /// <summary>Sends what the writer holds to every other gamer; TCP makes every option reliable and in order.</summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            session.Send(Id, NetworkSession.Everyone, data.TakeData());
        }

        public void SendData(PacketWriter data, SendDataOptions options, NetworkGamer recipient)
        {
            session.Send(Id, recipient.Id, data.TakeData());
        }
    }
}
