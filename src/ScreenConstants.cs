/*
 * Holds one shared instance of each reusable screen, keyed by the Screens enum, and registers
 * every instance with the screen manager. Init must run before any code reads screenMap, such as
 * the options menu opening the controls screen. The indexer assigns, so calling Init again
 * replaces the instances instead of throwing on duplicate keys.
 */
using System.Collections.Generic;

namespace AvatarGalaxy
{
    public class ScreenConstants
    {
        public static Dictionary<Screens, GameScreen> screenMap = new Dictionary<Screens,GameScreen>();

        public static void Init(ScreenManager screenManager)
        {
            // Each OkScreen here gets its own key as ID, so Equals tells them apart.
            screenMap[Screens.GamerRequiredOkScreen] = new OkScreen("An XBox Live connected profile is required.\nPlease sign in or create a profile.", Fonts.Impact24, (int)Screens.GamerRequiredOkScreen);
            screenMap[Screens.XBoxLiveRequired] = new OkScreen("An XBox Live Gold account is required for online play.",Fonts.Impact24, (int)Screens.XBoxLiveRequired);
            screenMap[Screens.DemoOnlinePlayRestricted] = new OkScreen("Online play is restricted in the demo version. \n", Fonts.Impact24, (int)Screens.DemoOnlinePlayRestricted);
            screenMap[Screens.DemoNoRightsToBuy] = new OkScreen("Profile is not permitted to use marketplace. \n", Fonts.Impact24, (int)Screens.DemoNoRightsToBuy);
            screenMap[Screens.SaveError] = new OkScreen("Unable to save game. Check storage unit and try again. \n", Fonts.Impact24, (int)Screens.SaveError);
            screenMap[Screens.Credits] = new CreditScreen();
            screenMap[Screens.Controls] = new ControlsScreen();
            screenMap[Screens.InitSaveSuccess] = new InitSaveSuccessScreen();
            screenMap[Screens.InitSaveError] = new InitSaveFailedScreen();
            screenMap[Screens.ExitConfirm] = new ExitConfirmScreen();

            // Runs after the map is filled, so every listed screen, popups included, is
            // initialized once per Init call.
            foreach (GameScreen screen in screenMap.Values)
            {
                screenManager.InitializeScreen(screen);
            }
        }
    }
}
