// Replacement for Microsoft.Xna.Framework.Net.NetworkSession: a session over TCP at SESSION_HOST:SESSION_PORT,
// the host relaying packets between its clients.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Network threads only queue what arrives; Update delivers it on the game thread as events
    /// and received packets.
    /// </summary>
    public class NetworkSession
    {
        internal const int Everyone = -1;
        private const int HostId = 0;
        private const int DefaultPort = 31000;
        private const int AnswerTimeout = 2000;

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        private readonly LocalNetworkGamer localGamer;
        private readonly Dictionary<int, NetworkGamer> gamers = new Dictionary<int, NetworkGamer>();
        private readonly Queue<Frame> incoming = new Queue<Frame>();
        private bool isDisposed;

        // Host side: the listener and the joined clients (guarded by locking clients).
        private TcpListener listener;
        private int maxGamers;
        private int nextId = HostId + 1;
        private readonly List<Connection> clients = new List<Connection>();

        // Client side: the connection to the host.
        private Connection host;

        private NetworkSession(int localId)
        {
            localGamer = new LocalNetworkGamer(this, LocalGamertag(), localId);
            Enqueue(new Frame { Type = FrameType.Joined, Id = localId, Tag = localGamer.Gamertag });
        }

        public IEnumerable<LocalNetworkGamer> LocalGamers
        {
            // Always exactly one local gamer, the one signed in on PlayerIndex.One, whereas XNA
            // allows several local gamers in one session.
            get { return new LocalNetworkGamer[] { localGamer }; }
        }

        public bool IsDisposed
        {
            get { return isDisposed; }
        }

        /// <summary>Hosts a session: listens for clients at the session address.</summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            // sessionType and maxLocalGamers are ignored: every session is a TCP listener at the
            // single address that SessionEndPoint gives.
            NetworkSession session = new NetworkSession(HostId);
            session.maxGamers = maxGamers;
            session.listener = new TcpListener(SessionEndPoint());
            session.listener.Start();
            new Thread(session.AcceptClients) { IsBackground = true }.Start();
            return session;
        }

        /// <summary>Asks the session address what it hosts: no session if nobody answers.</summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            // Returns at most one session, the one at the configured address; sessionType,
            // maxLocalGamers and searchProperties are not used.
            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            IPEndPoint endPoint = SessionEndPoint();
            try
            {
                Connection connection = Connect(endPoint);
                Stopwatch clock = Stopwatch.StartNew();
                connection.Send(new Frame { Type = FrameType.Query });
                Frame info = connection.Receive();
                clock.Stop();
                connection.Close();
                if (info != null && info.Type == FrameType.Info)
                {
                    found.Add(new AvailableNetworkSession(endPoint, info.Tag, info.Number, clock.Elapsed));
                }
            }
            catch (SocketException)
            {
            }
            return new AvailableNetworkSessionCollection(found);
        }

        /// <summary>Joins a found session; throws if it is full or gone.</summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            Connection connection = Connect(availableSession.EndPoint);
            connection.Send(new Frame { Type = FrameType.Hello, Tag = LocalGamertag() });
            Frame welcome = connection.Receive();
            if (welcome == null || welcome.Type != FrameType.Welcome)
            {
                connection.Close();
                // XNA reports a failed join with NetworkSessionJoinException; this throws
                // InvalidOperationException instead.
                throw new InvalidOperationException("The session is full or has ended.");
            }
            connection.Client.ReceiveTimeout = 0;
            NetworkSession session = new NetworkSession(welcome.Id);
            session.host = connection;
            new Thread(session.ReadFromHost) { IsBackground = true }.Start();
            return session;
        }

        /// <summary>Raises the events and hands over the packets that have arrived, in order.</summary>
        public void Update()
        {
            while (!isDisposed)
            {
                Frame frame;
                lock (incoming)
                {
                    if (incoming.Count == 0)
                    {
                        return;
                    }
                    frame = incoming.Dequeue();
                }
                if (frame.Type == FrameType.Joined)
                {
                    NetworkGamer gamer = frame.Id == localGamer.Id ? localGamer : new NetworkGamer(frame.Tag, frame.Id);
                    gamers[frame.Id] = gamer;
                    if (GamerJoined != null)
                    {
                        GamerJoined(this, new GamerJoinedEventArgs(gamer));
                    }
                }
                else if (frame.Type == FrameType.Left)
                {
                    NetworkGamer gamer = gamers[frame.Id];
                    gamers.Remove(frame.Id);
                    if (GamerLeft != null)
                    {
                        GamerLeft(this, new GamerLeftEventArgs(gamer));
                    }
                }
                else if (frame.Type == FrameType.Data)
                {
                    localGamer.Inbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(gamers[frame.Id], frame.Data));
                }
                else if (frame.Type == FrameType.Ended)
                {
                    if (SessionEnded != null)
                    {
                        SessionEnded(this, new NetworkSessionEndedEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// The host closes its listener and every client (they see the session end); a client
        /// disconnects (the host tells the others it left).
        /// </summary>
        public void Dispose()
        {
            lock (clients)
            {
                isDisposed = true;
                foreach (Connection client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
            if (listener != null)
            {
                listener.Stop();
            }
            if (host != null)
            {
                host.Close();
            }
        }

        /// <summary>Sends a packet from the local gamer: the host routes it, a client hands it to the host.</summary>
        internal void Send(int senderId, int recipientId, byte[] data)
        {
            // Data goes out at once on the calling thread, not on the next Update as in XNA.
            if (host != null)
            {
                host.Send(new Frame { Type = FrameType.Data, Id = recipientId, Data = data });
            }
            else
            {
                Route(senderId, recipientId, data);
            }
        }

        /// <summary>On the host: delivers a packet to its own gamer and/or the clients it is meant for.</summary>
        private void Route(int senderId, int recipientId, byte[] data)
        {
            Frame frame = new Frame { Type = FrameType.Data, Id = senderId, Data = data };
            if (recipientId == HostId || (recipientId == Everyone && senderId != HostId))
            {
                Enqueue(frame);
            }
            lock (clients)
            {
                foreach (Connection client in clients)
                {
                    if (client.Id != senderId && (recipientId == Everyone || recipientId == client.Id))
                    {
                        client.Send(frame);
                    }
                }
            }
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    Connection client = new Connection(listener.AcceptTcpClient());
                    new Thread(() => ServeClient(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>On the host, one thread per connection: answers a query, or admits a gamer and relays its packets until it leaves.</summary>
        private void ServeClient(Connection client)
        {
            Frame hello = client.Receive();
            if (hello == null || hello.Type == FrameType.Query)
            {
                if (hello != null)
                {
                    lock (clients)
                    {
                        client.Send(new Frame { Type = FrameType.Info, Tag = localGamer.Gamertag, Number = clients.Count + 1 });
                    }
                }
                client.Close();
                return;
            }
            lock (clients)
            {
                if (isDisposed || clients.Count + 1 >= maxGamers)
                {
                    client.Send(new Frame { Type = FrameType.Full });
                    client.Close();
                    return;
                }
                client.Id = nextId++;
                client.Tag = hello.Tag;
                client.Send(new Frame { Type = FrameType.Welcome, Id = client.Id });
                client.Send(new Frame { Type = FrameType.Joined, Id = HostId, Tag = localGamer.Gamertag });
                Frame joined = new Frame { Type = FrameType.Joined, Id = client.Id, Tag = client.Tag };
                foreach (Connection other in clients)
                {
                    client.Send(new Frame { Type = FrameType.Joined, Id = other.Id, Tag = other.Tag });
                    other.Send(joined);
                }
                clients.Add(client);
                Enqueue(joined);
            }
            Frame frame;
            while ((frame = client.Receive()) != null)
            {
                if (frame.Type == FrameType.Data)
                {
                    Route(client.Id, frame.Id, frame.Data);
                }
            }
            client.Close();
            lock (clients)
            {
                if (isDisposed)
                {
                    return;
                }
                clients.Remove(client);
                Frame left = new Frame { Type = FrameType.Left, Id = client.Id };
                foreach (Connection other in clients)
                {
                    other.Send(left);
                }
                Enqueue(left);
            }
        }

        /// <summary>On a client: queues what the host sends until the connection drops, then the session's end.</summary>
        private void ReadFromHost()
        {
            Frame frame;
            while ((frame = host.Receive()) != null)
            {
                Enqueue(frame);
            }
            Enqueue(new Frame { Type = FrameType.Ended });
        }

        private void Enqueue(Frame frame)
        {
            lock (incoming)
            {
                incoming.Enqueue(frame);
            }
        }

        private static Connection Connect(IPEndPoint endPoint)
        {
            TcpClient client = new TcpClient(endPoint.AddressFamily);
            client.Connect(endPoint);
            client.ReceiveTimeout = AnswerTimeout;
            return new Connection(client);
        }

        private static string LocalGamertag()
        {
            return Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
        }

        /// <summary>SESSION_HOST (default localhost) and SESSION_PORT (default 31000).</summary>
        private static IPEndPoint SessionEndPoint()
        {
            string host = Environment.GetEnvironmentVariable("SESSION_HOST");
            string port = Environment.GetEnvironmentVariable("SESSION_PORT");
            IPAddress[] addresses = Dns.GetHostAddresses(string.IsNullOrEmpty(host) ? "localhost" : host);
            IPAddress address = Array.Find(addresses, a => a.AddressFamily == AddressFamily.InterNetwork) ?? addresses[0];
            return new IPEndPoint(address, string.IsNullOrEmpty(port) ? DefaultPort : int.Parse(port));
        }
    }
}
