// Stand-in for the XNA/MonoGame content pipeline's XNB writer: writes uncompressed DesktopGL .xnb files.
using System;
using System.IO;

static class Xnb
{
    /// <summary>Writes contentDir/assetName.xnb (assetName uses '/') with the given type readers (version 0 each) and the primary object.</summary>
    public static void Write(string contentDir, string assetName, string[] typeReaders, Action<BinaryWriter> writeObject)
    {
        Write(contentDir, assetName, typeReaders, 0, writeObject);
    }

    /// <summary>As above, for an object followed by sharedResources shared resources (writeObject writes both).</summary>
    public static void Write(string contentDir, string assetName, string[] typeReaders, int sharedResources, Action<BinaryWriter> writeObject)
    {
        var body = new MemoryStream();
        using (var w = new BinaryWriter(body))
        {
            w.Write7BitEncodedInt(typeReaders.Length);
            foreach (string reader in typeReaders)
            {
                w.Write(reader);
                w.Write(0);
            }
            w.Write7BitEncodedInt(sharedResources);
            w.Write7BitEncodedInt(1);
            writeObject(w);
        }
        byte[] data = body.ToArray();

        string path = Path.Combine(contentDir, assetName + ".xnb");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (var file = new BinaryWriter(File.Create(path)))
        {
            file.Write((byte)'X');
            file.Write((byte)'N');
            file.Write((byte)'B');
            file.Write((byte)'d');
            file.Write((byte)5);
            file.Write((byte)0);
            file.Write(10 + data.Length);
            file.Write(data);
        }
    }
}
