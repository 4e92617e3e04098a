// Steps that bring the game to a place the way a player does, shared by the tests and scripts.
using System.Linq;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    static class Flow
    {
        public static GameState State(this Harness h)
        {
            return h.Do(() => h.Game.gameManager.gameState);
        }

        public static GameScreen Top(this Harness h)
        {
            return h.Do(() => h.Game.screenManager.GetScreens().LastOrDefault());
        }

        /// <summary>Waits out the studio logo; from the title, Start brings the main menu.</summary>
        public static void ToMainMenu(this Harness h)
        {
            h.Until(() => h.Game.gameManager.gameState != GameState.DWLogo, 60);
            if (h.State() == GameState.PressStart)
            {
                h.Tap(Buttons.Start);
                h.Until(() => h.Game.gameManager.gameState == GameState.MainMenu);
            }
        }

        /// <summary>Moves the menu cursor with the D-pad until the entry is selected, then presses A.</summary>
        public static void Choose(this Harness h, MenuScreen menu, int entry)
        {
            while (h.Do(() => menu.selectedEntry) != entry)
            {
                h.Tap(Buttons.DPadDown);
            }
            h.Tap(Buttons.A);
        }

        /// <summary>
        /// From the title or the main menu: Play, then A on the save prompt, into play; waits out
        /// the input delay that follows a menu.
        /// </summary>
        public static void ToGamePlay(this Harness h)
        {
            if (h.State() == GameState.Paused)
            {
                h.Tap(Buttons.Start);
            }
            if (h.State() != GameState.GamePlay)
            {
                h.ToMainMenu();
                h.Choose(h.Do(() => h.Game.mainMenuScreen), 0);
                h.Until(() => h.Game.screenManager.GetScreens().LastOrDefault() is InitSaveSuccessScreen);
                h.Tap(Buttons.A);
            }
            h.Until(() => h.Game.gameManager.gameState == GameState.GamePlay);
            h.Frames(25);
        }
    }
}
