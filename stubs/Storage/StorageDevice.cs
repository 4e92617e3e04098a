// Replacement for XNA's StorageDevice on the file system: the selector completes at once with a device
// whose root folder is STORAGE_ROOT, else "SaveGames" under the user's local application data folder.
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        private readonly string rootFolder;

        private StorageDevice(string rootFolder)
        {
            this.rootFolder = rootFolder;
            Directory.CreateDirectory(rootFolder);
        }

        /// <summary>True while the device's root folder exists.</summary>
        public bool IsConnected
        {
            get { return Directory.Exists(rootFolder); }
        }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            string root = Environment.GetEnvironmentVariable("STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SaveGames");
            }
            return CompletedAsyncResult.Complete(new StorageDevice(root), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return CompletedAsyncResult.End<StorageDevice>(result);
        }

        /// <summary>Opens the container named displayName: a sub-folder of the root, made if missing.</summary>
        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(rootFolder, displayName);
            Directory.CreateDirectory(folder);
            return CompletedAsyncResult.Complete(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return CompletedAsyncResult.End<StorageContainer>(result);
        }
    }
}
