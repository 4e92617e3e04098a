// Replacement for Xbox LIVE's transport: the length-prefixed frames the TCP session stand-in sends.
using System;
using System.IO;
using System.Net.Sockets;

namespace Microsoft.Xna.Framework.Net
{
    internal enum FrameType : byte
    {
        Query,      // client asks the host what it hosts
        Info,       // host answers a query: Tag = host gamertag, Number = gamer count
        Hello,      // client asks to join: Tag = its gamertag
        Full,       // host refuses the join
        Welcome,    // host accepts the join: Id = the client's gamer id
        Joined,     // a gamer is in the session: Id, Tag
        Left,       // a gamer has left: Id
        Data,       // a packet: Id = recipient (client to host, -1 for everyone) or sender (host to client)
        Ended       // never sent: queued locally when the connection to the host drops
    }

    /// <summary>One message; the fields its type does not use travel empty.</summary>
    internal class Frame
    {
        public FrameType Type;
        public int Id;
        public int Number;
        public string Tag = "";
        public byte[] Data = Array.Empty<byte>();
    }

    /// <summary>One TCP connection, sending and reading whole frames.</summary>
    internal class Connection
    {
        public readonly TcpClient Client;
        public int Id;
        public string Tag;
        private readonly BinaryReader reader;
        private readonly Stream stream;

        public Connection(TcpClient client)
        {
            Client = client;
            Client.NoDelay = true;
            stream = client.GetStream();
            reader = new BinaryReader(stream);
        }

        /// <summary>
        /// Writes the frame in one piece; a connection that has dropped is left for its reading
        /// thread to notice.
        /// </summary>
        public void Send(Frame frame)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            writer.Write(0);
            writer.Write((byte)frame.Type);
            writer.Write(frame.Id);
            writer.Write(frame.Number);
            writer.Write(frame.Tag);
            writer.Write(frame.Data);
            body.Position = 0;
            writer.Write((int)body.Length - 4);
            lock (this)
            {
                try
                {
                    stream.Write(body.GetBuffer(), 0, (int)body.Length);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>Reads the next frame; null once the connection is closed or times out.</summary>
        public Frame Receive()
        {
            try
            {
                int length = reader.ReadInt32();
                byte[] body = reader.ReadBytes(length);
                BinaryReader fields = new BinaryReader(new MemoryStream(body));
                Frame frame = new Frame();
                frame.Type = (FrameType)fields.ReadByte();
                frame.Id = fields.ReadInt32();
                frame.Number = fields.ReadInt32();
                frame.Tag = fields.ReadString();
                frame.Data = fields.ReadBytes(length - (int)fields.BaseStream.Position);
                return frame;
            }
            catch (IOException)
            {
                return null;
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
        }

        public void Close()
        {
            Client.Close();
        }
    }
}
