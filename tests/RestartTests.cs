/*
 * Runs each restart scenario through Peer.Run against a storage root of its own, so saves written
 * by one test are never seen by another. The save test checks both files between two runs, and the
 * unreadable-save test plants a bad progress file before its run.
 */
using System.IO;
using Xunit;

namespace AvatarGalaxy
{
    /// <summary>Jobs that need a game of their own: a start with no profile, quitting, exiting and starting again.</summary>
    public class RestartTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets a fresh random folder
        /// under Harness.StorageRoot.
        /// </summary>
        string root = Path.Combine(Harness.StorageRoot, "restart-" + Path.GetRandomFileName());

        [Fact]
        public void StartOnAPadWithNoProfileShowsTheNoticeThatAClosesOnThatPad()
        {
            Peer.Run("NoProfile", root);
        }

        [Fact]
        public void QuitOnTheMainMenuEndsTheProgram()
        {
            Peer.Run("Quit", root);
        }

        [Fact]
        public void ExitGameSavesBothFilesAndALaterStartContinuesFromThem()
        {
            Peer.Run("CollectBuildAndExit", root);
            string progress = File.ReadAllText(Path.Combine(root, "AvatarGalaxy", "AvatarGalaxy.dat"));
            Assert.Contains("<acquiredHammer>true</acquiredHammer>", progress);
            Assert.Contains("<BlockSavable>", File.ReadAllText(Path.Combine(root, "AvatarGalaxy", "AvatarGalaxyLevel.dat")));
            Peer.Run("ContinueFromSave", root);
        }

        [Fact]
        public void PlayWithAnUnreadableSaveShowsTheFailureScreen()
        {
            Directory.CreateDirectory(Path.Combine(root, "AvatarGalaxy"));
            File.WriteAllText(Path.Combine(root, "AvatarGalaxy", "AvatarGalaxy.dat"), "not a save");
            Peer.Run("UnreadableSave", root);
        }
    }
}
