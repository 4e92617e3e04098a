using TechCraftEngine.WorldEngine;
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace AvatarGalaxy
{
    /// <summary>
    /// Manages the saving and loading of data files. The main methods are
    /// CreateStorageRequest() and UpdateStorage(). CreateStorageRequest
    /// passes a StorageOperation and this class handles all of the save and load
    /// logic. It also displays user feedback, such as a new screen displaying
    /// that data has been loaded or could not be saved. The extra screens
    /// displayed can simply be replaced with console output if it is not
    /// wanted in the final game. The extra screens, especially the 
    /// StorageDevice screens which initialize with Guide.BeginShowSelector,
    /// are there to satisfy Xbox LIVE™ requirements.
    /// </summary>
    public class StorageManager
    {
        /// <summary>
        /// We use a singleton pattern.
        /// </summary>
        private static StorageManager _instance = new StorageManager();

        /// <summary>
        /// If true, no error screen is shown when saving or loading fails.
        /// </summary>
        public static bool exiting = false;

        /// <summary>
        /// The filename, this can be changed.
        /// </summary>
        private string progressFile = "AvatarGalaxy.dat";

        /// <summary>
        /// The filename, this can be changed
        /// </summary>
        private string levelFile = "AvatarGalaxyLevel.dat";

        /// <summary>
        /// The name of the container
        /// </summary>
        private string containerName = "AvatarGalaxy";

        /// <summary>
        /// Saving state, we use this to manage the various steps for saving.
        /// All of the states are handled within the UpdateStorage() method.
        /// </summary>
        private SavingState savingState = SavingState.NotSaving;
        /// <summary>
        /// The default operation is the initial load, which runs once the first storage request is
        /// made.
        /// </summary>
        private StorageOperation operation = StorageOperation.InitialLoadOrCreate;

        private StorageDevice storageDevice;
        private IAsyncResult asyncResult;
        private StorageContainer storageContainer;

        /// <summary>
        /// Private constructor for the singleton pattern.
        /// </summary>
        private StorageManager()
        {
        }

        /// <summary>
        /// Returns the instance of StorageManager.
        /// </summary>
        public static StorageManager getInstance()
        {
            // _instance is already set by its field initializer, so this branch only runs if it
            // has been cleared.
            if (_instance == null)
            {
                _instance = new StorageManager();
            }
            return _instance;
        }

        /// <summary>
        /// Gets the current saving state.
        /// </summary>
        public SavingState SavingState
        {
            get
            {
                return savingState;
            }
        }

        /// <summary>
        /// The operation being conducted.
        /// </summary>
        public StorageOperation Operation
        {
            get
            {
                return operation;
            }
        }

        /// <summary>
        /// This is the main way to save or load. Pass an operation, and it will
        /// perform it. This will first wait until the user has chosen a device, then it
        /// will open the container, load or save the data, and display a screen indicating
        /// the status of the operation.
        /// </summary>
        public void CreateStorageRequest(StorageOperation operation)
        {
            this.operation = operation;
            // Skips the device selector when a connected device is already known, going straight
            // to opening the container.
            if (storageDevice == null || !storageDevice.IsConnected)
            {
                savingState = SavingState.ReadyToSelectStorageDevice;
            }
            else
            {
                savingState = SavingState.ReadyToOpenStorageContainer;
            }
        }

        /// <summary>
        /// This method needs be to called during the normal Update() for the game
        /// class. It will move though the various steps of saving.
        /// </summary>
        public void UpdateStorage()
        {
            // Each state either starts an asynchronous step or polls one, so a full save or load
            // takes several Update calls to finish.
            switch (savingState)
            {
                case SavingState.ReadyToSelectStorageDevice:

                    // Only one Guide UI can be shown at a time; while the Guide is open, this
                    // state waits and retries on the next update.
                    if (!Guide.IsVisible)
                    {
                        asyncResult = StorageDevice.BeginShowSelector(null, null);
                        savingState = SavingState.SelectingStorageDevice;
                    }
                    break;

                case SavingState.SelectingStorageDevice:

                    if (asyncResult.IsCompleted)
                    {
                        storageDevice = StorageDevice.EndShowSelector(asyncResult);
                        savingState = SavingState.ReadyToOpenStorageContainer;
                    }
                    break;

                case SavingState.ReadyToOpenStorageContainer:

                    // A null device here means the player cancelled the selector or removed the
                    // device.
                    if (storageDevice == null || !storageDevice.IsConnected)
                    {
                        savingState = SavingState.NotSaving;
                        GalaxyGame.getInstance().screenManager.AddScreen(ScreenConstants.screenMap[Screens.InitSaveError]);
                    }
                    else
                    {
                        asyncResult = storageDevice.BeginOpenContainer(containerName, null, null);
                        savingState = SavingState.OpeningStorageContainer;
                    }
                    break;

                case SavingState.OpeningStorageContainer:

                    if (asyncResult.IsCompleted)
                    {
                        storageContainer = storageDevice.EndOpenContainer(asyncResult);
                        savingState = SavingState.ReadyToLoadOrCreate;
                    }
                    break;

                case SavingState.ReadyToLoadOrCreate:
                    {
                        bool error = false;
                        if (storageContainer == null)
                        {
                            // A null container sends the state machine back to reopen it on the
                            // next update.
                            savingState = SavingState.ReadyToOpenStorageContainer;
                            break;
                        }
                        try
                        {
                            if (operation == StorageOperation.SaveProgress)
                            {
                                DeleteExistingProgress();
                                SaveProgress();
                            }
                            if (operation == StorageOperation.SaveLevelData)
                            {
                                DeleteExistingLevel();
                                SaveLevelData();
                            }
                            // This is an if rather than an else-if, so SaveProgress and
                            // SaveLevelData also fall into the final else. That only resets the
                            // state, which the finally block does anyway.
                            if(operation == StorageOperation.SaveAll)
                            {
                                DeleteExistingProgress();
                                DeleteExistingLevel();
                                SaveProgress();
                                SaveLevelData();
                            }
                            else if (operation == StorageOperation.InitialLoadOrCreate)
                            {
                                LoadOrCreate();
                            }
                            else savingState = SavingState.NotSaving;
                        }
                        catch (Exception ex)
                        {
                            // exiting suppresses error screens, for example while the game is
                            // shutting down.
                            Console.WriteLine(ex.StackTrace);
                            error = true;
                            if (!exiting)
                            {
                                if (ex is InitialLoadException)
                                {
                                    GalaxyGame.getInstance().screenManager.AddScreen(ScreenConstants.screenMap[Screens.InitSaveError]);
                                }
                                else
                                {
                                    GalaxyGame.getInstance().screenManager.AddScreen(ScreenConstants.screenMap[Screens.SaveError]);
                                }
                            }
                        }
                        finally
                        {
                            // The container is disposed after every attempt, successful or not, so
                            // the next request always opens a fresh one.
                            if (storageContainer != null)
                            {
                                storageContainer.Dispose();
                            }
                            if (operation == StorageOperation.InitialLoadOrCreate
                                && !error)
                            {
                                GalaxyGame.getInstance().screenManager.AddScreen(ScreenConstants.screenMap[Screens.InitSaveSuccess]);
                            }
                            storageContainer = null;
                            savingState = SavingState.NotSaving;
                        }
                        break;
                    }
            }
        }

        private void DeleteExistingProgress()
        {
            if (storageContainer.FileExists(progressFile))
            {
                storageContainer.DeleteFile(progressFile);
            }
        }

        private void DeleteExistingLevel()
        {
            if (storageContainer.FileExists(levelFile))
            {
                storageContainer.DeleteFile(levelFile);
            }
        }

        private void SaveProgress()
        {
            using (Stream stream = storageContainer.CreateFile(progressFile))
            {
                XmlSerializer serial = new XmlSerializer(typeof(SaveData));
                serial.Serialize(stream, GalaxyGame.getInstance().progressData);
            }
            savingState = SavingState.NotSaving;
        }

        private void SaveLevelData()
        {
            using (Stream stream = storageContainer.CreateFile(levelFile))
            {
                XmlSerializer serial = new XmlSerializer(typeof(LevelSaveData));
                serial.Serialize(stream, GalaxyGame.getInstance().levelSaveData);
            }
            savingState = SavingState.NotSaving;
        }

        /// <summary>
        /// Note that this method does not explicitly load the level data.
        /// We don't necessarily want to do this yet, but not all data has
        /// to be loaded by this special method. A load of level data can be
        /// conducted with the LevelLoader class and passed a file name and
        /// level name.
        /// </summary>
        public void LoadOrCreate()
        {
            try
            {
                if (!storageContainer.FileExists(progressFile))
                {
                    using (Stream stream = storageContainer.CreateFile(progressFile))
                    {
                        XmlSerializer serial = new XmlSerializer(typeof(SaveData));
                        serial.Serialize(stream, GalaxyGame.getInstance().progressData);
                    }

                    using (Stream stream = storageContainer.CreateFile(levelFile))
                    {

                        XmlSerializer serial = new XmlSerializer(typeof(LevelSaveData));
                        serial.Serialize(stream, GalaxyGame.getInstance().levelSaveData);
                    }
                }
                else
                {
                    using (Stream stream = storageContainer.OpenFile(progressFile, FileMode.Open))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                        SaveData data = (SaveData)serializer.Deserialize(stream);
                        GalaxyGame.getInstance().SetProgressData(data);
                    }

                    using (Stream stream = storageContainer.OpenFile(levelFile, FileMode.Open))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(LevelSaveData));
                        LevelSaveData data = (LevelSaveData)serializer.Deserialize(stream);
                        GalaxyGame.getInstance().SetLevelBlockData(data);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps every failure so that UpdateStorage shows the initial-save error screen
                // rather than the generic save error.
                throw new InitialLoadException(ex);
            }
        }
    }
}
