// Stand-in for XNA's GamerProfile: the gamer picture is a plain 64x64 PNG made at run time,
// coloured from the gamertag.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerProfile
    {
        private const int PictureSize = 64;

        private readonly string gamertag;

        internal GamerProfile(string gamertag)
        {
            this.gamertag = gamertag;
        }

        /// <summary>A stream holding the gamer picture as a PNG file.</summary>
        public Stream GetGamerPicture()
        {
            // Builds a fresh, read-only PNG stream from the gamertag on every call, instead of
            // returning the picture from the gamer's profile as XNA does.
            return new MemoryStream(MakePicture(), false);
        }

        private byte[] MakePicture()
        {
            int hash = 17;
            foreach (char c in gamertag)
            {
                hash = hash * 31 + c;
            }
            byte red = (byte)(80 + (hash & 0x7F));
            byte green = (byte)(80 + ((hash >> 7) & 0x7F));
            byte blue = (byte)(80 + ((hash >> 14) & 0x7F));

            // Rows of RGB pixels, each led by filter byte 0: a coloured square with a lighter centre.
            byte[] raw = new byte[PictureSize * (1 + PictureSize * 3)];
            int i = 0;
            for (int y = 0; y < PictureSize; y++)
            {
                raw[i++] = 0;
                for (int x = 0; x < PictureSize; x++)
                {
                    bool centre = x >= 16 && x < 48 && y >= 16 && y < 48;
                    raw[i++] = centre ? (byte)((red + 255) / 2) : red;
                    raw[i++] = centre ? (byte)((green + 255) / 2) : green;
                    raw[i++] = centre ? (byte)((blue + 255) / 2) : blue;
                }
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, PictureSize);
            WriteBigEndian(header, 4, PictureSize);
            header[8] = 8;  // bit depth
            header[9] = 2;  // colour type: RGB
            WriteChunk(png, "IHDR", header);
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            data.CopyTo(chunk, 8);
            WriteBigEndian(chunk, data.Length + 8, (int)Crc32(chunk, 4, data.Length + 4));
            stream.Write(chunk, 0, chunk.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] buffer, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buffer[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
