// The scripts that Peer runs in a second copy of the game, each against its own fresh start.
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using TechCraftEngine.WorldEngine;

namespace AvatarGalaxy
{
    static class Scripts
    {
        static Harness h { get { return Harness.Instance; } }

        static void Check(bool condition, string what)
        {
            if (!condition)
            {
                throw new Exception("Check failed: " + what);
            }
        }

        /// <summary>Start on a pad with no profile shows the notice, which A on that pad closes.</summary>
        static void NoProfile()
        {
            h.Until(() => h.Game.gameManager.gameState == GameState.PressStart, 60);
            int padTwo = h.AttachPad();
            h.Tap(Buttons.Start, padTwo);
            h.UntilTop(s => s == ScreenConstants.screenMap[Screens.GamerRequiredOkScreen]);
            h.Tap(Buttons.A, padTwo);
            h.UntilTop(s => s == h.Game.mainMenuScreen);
            Check(h.State() == GameState.PressStart, "still on the title");
        }

        /// <summary>Quit on the main menu ends the program.</summary>
        static void Quit()
        {
            h.ToMainMenu();
            while (h.Do(() => h.Game.mainMenuScreen.selectedEntry) != 3)
            {
                h.Tap(Buttons.DPadDown);
            }
            h.Set(Buttons.A, true);
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!h.Exited && DateTime.Now < end)
            {
                System.Threading.Thread.Sleep(50);
            }
            Check(h.Exited && h.Failure == null, "the game ended cleanly: " + h.Failure);
        }

        /// <summary>A new game: the hammer, a block on the stairs, then Exit Game, Yes.</summary>
        static void CollectBuildAndExit()
        {
            h.ToGamePlay();
            h.Collect(h.Game.gameManager.relicManager.hammer);
            Vector3 cell = h.Build();
            Check(h.Do(() => AssetLibrary.homePlanet.world.BlockAtPoint(cell)) == BlockType.SimpleBuild, "built");
            Console.WriteLine("BUILT " + cell.X + " " + cell.Y + " " + cell.Z);
            h.Tap(Buttons.Start);
            h.Choose(h.Game.mainMenuScreen.pauseMenuScreen, 5);
            h.Set(Buttons.A, true);
            ExitConfirmScreen confirm = (ExitConfirmScreen)ScreenConstants.screenMap[Screens.ExitConfirm];
            DateTime end = DateTime.Now.AddSeconds(20);
            bool savingShown = false;
            while (!h.Exited && DateTime.Now < end)
            {
                savingShown |= confirm.acceptedExitSavePending;
                System.Threading.Thread.Sleep(5);
            }
            Check(savingShown, "Saving shown");
            Check(h.Exited && h.Failure == null, "the game ended cleanly: " + h.Failure);
        }

        /// <summary>A later start from that save: the hammer stays collected and the block is back.</summary>
        static void ContinueFromSave()
        {
            h.ToGamePlay();
            Check(h.Do(() => h.Game.progressData.acquiredHammer && !h.Game.gameManager.relicManager.hammer.isActive), "hammer owned");
            Vector3[] cells = h.Do(() => h.Game.levelSaveData.homeBlocks.Select(b => b.Position).ToArray());
            Check(cells.Length == 1, "one saved block");
            Check(h.Do(() => AssetLibrary.homePlanet.world.BlockAtPoint(cells[0])) == BlockType.SimpleBuild, "block back in the world");
        }

        /// <summary>Play with a save that can't be read shows the failure screen; A goes back to the menu.</summary>
        static void UnreadableSave()
        {
            h.ToMainMenu();
            h.Choose(h.Game.mainMenuScreen, 0);
            h.UntilTop(s => s is InitSaveFailedScreen);
            Check(h.State() == GameState.MainMenu, "not in play");
            h.Tap(Buttons.A);
            h.UntilTop(s => s == h.Game.mainMenuScreen);
        }

        /// <summary>
        /// Behind the trial check: pause, Network Options, Join Game, the host's session, which
        /// the host ends first, so the join is refused with a message; then the one it hosts
        /// next. When the host says so on standard input, walk and build; see the host's block
        /// and avatar on the stairs, and wait for the host to end the session.
        /// </summary>
        static void JoinSession()
        {
            h.ToGamePlay();
            h.Do(() => Guide.SimulateTrialMode = false);
            h.Collect(h.Game.gameManager.relicManager.hammer);
            for (int attempt = 0; attempt < 2; attempt++)
            {
                h.ToGamePlay();
                h.Tap(Buttons.Start);
                h.Choose(h.Game.mainMenuScreen.pauseMenuScreen, 2);
                h.UntilTop(s => s is MultiPlayerSelectScreen);
                h.Choose((MenuScreen)h.Top(), 1);
                h.UntilTop(s => s is JoinGameScreen);
                if (attempt == 0)
                {
                    Console.WriteLine("LISTED");
                    Console.ReadLine();
                    h.Tap(Buttons.A);
                    h.UntilTop(s => s is OkScreen);
                    h.Tap(Buttons.A);
                    Console.WriteLine("REFUSED");
                    Console.ReadLine();
                }
            }
            h.Tap(Buttons.A);
            h.Until(() => h.Game.onlinePlay && h.Game.networkSession != null);
            h.ToGamePlay();
            string host = Environment.GetEnvironmentVariable("HOST_GAMERTAG");
            h.Until(() => h.Game.players.ContainsKey(host) && h.Game.players[host].avatarRenderer != null, 30);
            Console.WriteLine("JOINED");
            Console.ReadLine();

            h.Teleport(new Vector3(40, 10, 30));
            h.Axis(1, 1);
            h.Frames(40);
            h.Axis(1, 0);
            for (int i = 0; i < 2; i++)
            {
                Vector3 cell = h.Build();
                Console.WriteLine("BUILT " + cell.X + " " + cell.Y + " " + cell.Z);
            }
            string[] block = Console.ReadLine().Split(' ');
            Vector3 hostCell = new Vector3(float.Parse(block[1]), float.Parse(block[2]), float.Parse(block[3]));
            h.Until(() => AssetLibrary.homePlanet.world.BlockAtPoint(hostCell) == BlockType.SimpleBuild, 30);
            h.Until(() => Vector3.Distance(h.Game.players[host].Position, new Vector3(47.5f, 15, 21.5f)) < 1.5f, 30);
            Console.WriteLine("SAW");
            h.Until(() => h.Game.gameManager.notifications.notifications.Any(n => n.message.ToString().Contains("Session ended by Host!")), 60);
            Check(h.Do(() => h.Game.networkSession == null && !h.Game.players.ContainsKey(host)), "session over");
        }
    }
}
