/*
 * The in-game pause menu. It lists six fixed entries: return home, relics, network options,
 * settings, credits and exit. Each entry opens another screen or changes the game state. The
 * screen has two modes held in pauseMenuState. In BaseMenu, HandleInput moves through the list and
 * B or Back resumes the game. In Relics, Update feeds input to a relic browser after a delay and
 * Draw shows the RelicScreen instead of the list. A tween fades the backdrop and labels in by
 * driving the alpha of pauseMenuColor. LoadContent builds the child screens and calls
 * SetMenuOptions to fill MenuEntries.
 */
using System;
using System.Linq;
using com.obmefen.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TechCraftEngine.WorldEngine;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace AvatarGalaxy
{
    class PauseMenuScreen : MenuScreen
    {
        #region Config Menu Entries

        // MenuEntries
        MenuEntry returnHomeEntry;
        /// <summary>
        /// The entries are built once in the constructor and added to MenuEntries again each time
        /// SetMenuOptions runs.
        /// </summary>
        MenuEntry relicsEntry;
        MenuEntry optionsEntry;
        MenuEntry creditsEntry;
        MenuEntry onlineGameEntry;
        MenuEntry exitEntry;

        /// <summary>
        /// Created with the pause screen and drawn in its place while pauseMenuState is Relics.
        /// </summary>
        public RelicScreen relicScreen = new RelicScreen();

        /// <summary>
        /// Created in LoadContent and reused each time Settings is chosen.
        /// </summary>
        private GlobalOptionsScreen globalOptionsScreen = null;

        /// <summary>
        /// Created in LoadContent and stays null before that. SetMenuOptions checks for this.
        /// </summary>
        private MultiPlayerSelectScreen multiPlayerScreen = null;
        public string onlineRestrictedMessage = "Upgrade to full version to host or join a game online.";

        #endregion

        /// <summary>
        /// Decides both which input handler runs and what Draw shows.
        /// </summary>
        public PauseMenuState pauseMenuState = PauseMenuState.BaseMenu;

        public Vector2 relicsPosition = new Vector2(150, 150);

        /// <summary>
        /// Goes from 80 to 200 over 0.4 seconds. Update copies its value into the alpha of
        /// pauseMenuColor.
        /// </summary>
        private Tween pauseFadeTween = new Tween(80f, 200f, .4f, new Function(Function.In));
        /// <summary>
        /// Starts fully transparent. Its alpha is set from pauseFadeTween on every Update.
        /// </summary>
        private Color pauseMenuColor = new Color(255, 255, 255, 0);

        private Vector2 backTextPos = new Vector2(994, 584);
        private Vector2 backBtnPos = new Vector2(940, 580);


        public PauseMenuScreen()
            : base()
        {

            // Each entry gets the next index in creation order, 0 to 5.
            int entryIdx = 0;

            returnHomeEntry = new MenuEntry("Return Home", entryIdx++);
            returnHomeEntry.Font = Fonts.Impact30;
            // This position is only temporary. SetMenuOptions replaces it with a stacked layout.
            returnHomeEntry.Position = new Vector2(770, 50);
            returnHomeEntry.Selected += ReturnHomeSelected;
            returnHomeEntry.SelectedTextColor = Color.SkyBlue;

            relicsEntry = new MenuEntry("Relics", entryIdx++);
            relicsEntry.Font = Fonts.Impact30;
            relicsEntry.Position = new Vector2(770, 50);
            relicsEntry.Selected += RelicsSelected;
            relicsEntry.SelectedTextColor = Color.SkyBlue;

            onlineGameEntry = new MenuEntry("Network Options", entryIdx++);
            onlineGameEntry.Font = Fonts.Impact30;
            onlineGameEntry.Position = new Vector2(770, 50);
            onlineGameEntry.Selected += MultiPlayerSelected;
            onlineGameEntry.SelectedTextColor = Color.SkyBlue;
            
            optionsEntry = new MenuEntry("Settings", entryIdx++);
            optionsEntry.Font = Fonts.Impact30;
            optionsEntry.Position = new Vector2(770, 50);
            optionsEntry.Selected += OptionsSelected;
            optionsEntry.SelectedTextColor = Color.SkyBlue;

            creditsEntry = new MenuEntry("Credits", entryIdx++);
            creditsEntry.Font = Fonts.Impact30;
            creditsEntry.Position = new Vector2(770, 50);
            creditsEntry.Selected += CreditsSelected;
            creditsEntry.SelectedTextColor = Color.SkyBlue;

            exitEntry = new MenuEntry("Exit Game", entryIdx++);
            exitEntry.Font = Fonts.Impact30;
            exitEntry.Position = new Vector2(770, 50);
            exitEntry.Selected += ExitSelected;
            exitEntry.SelectedTextColor = Color.SkyBlue;

            //Set this to false, we don't want to show it
            this.DrawGameLogo = false;
        }

        /// <summary>
        /// The child screens are created here and not in the constructor. Settings is told it was
        /// opened from the pause screen before the menu list is built.
        /// </summary>
        public override void LoadContent()
        {
            multiPlayerScreen = new MultiPlayerSelectScreen();
            multiPlayerScreen.DrawGameLogo = false;

            globalOptionsScreen = new GlobalOptionsScreen();
            globalOptionsScreen.DrawGameLogo = false;
            globalOptionsScreen.fromPauseScreen = true;
            globalOptionsScreen.setOptionsFromPauseScreen();
            
            this.SetMenuOptions();
        }

        /// <summary>
        /// Can be called again to rebuild the list. It clears MenuEntries first, so entries are
        /// never duplicated.
        /// </summary>
        public  void SetMenuOptions()
        {
            // The multiplayer screen exists only after LoadContent, so it is refreshed only when
            // it has been created.
            if (multiPlayerScreen != null)
            {
                multiPlayerScreen.SetMenuOptions();
            }
            MenuEntries.Clear();

            MenuEntries.Add(returnHomeEntry);
            MenuEntries.Add(relicsEntry);
            MenuEntries.Add(onlineGameEntry);
            MenuEntries.Add(optionsEntry);
            MenuEntries.Add(creditsEntry);
            MenuEntries.Add(exitEntry);

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // The entries are stacked 60 pixels apart, starting at y = 180. For i = 0, the y
                // is 120 + 60 = 180. For i = 5, it is 480. Each entry sits 200 pixels left of the
                // screen centre.
                MenuEntries[i].Position = new Vector2((int)GameProperties.ScreenCenterPoint.X - 200, 120 + 60 * (i+1));
            }
        }

        /// <summary>
        /// Switching to Relics makes HandleInput ignore the base menu and lets Update drive the
        /// relic browser. The relic fade restarts each time it is opened.
        /// </summary>
        public void RelicsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            relicScreen.relicsFadeTween.Reset();
            pauseMenuState = PauseMenuState.Relics;
        }

        public void ReturnHomeSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            // The game is unpaused before the planet transition starts.
            GalaxyGame.getInstance().UnPause();
            GalaxyGame.getInstance().gameManager.transitionManager.TransitionToPlanet(PlanetType.HomeWorld);
        }
        public void ExitSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            // The shared confirm screen from screenMap is reset before it is pushed, so it opens
            // in a fresh state each time.
            ExitConfirmScreen screen = (ExitConfirmScreen)ScreenConstants.screenMap[Screens.ExitConfirm];
            screen.Reset();
            GalaxyGame.getInstance().screenManager.AddScreen(screen);

        }
        public void OptionsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            GalaxyGame.getInstance().screenManager.AddScreen(globalOptionsScreen);
        }
        public void CreditsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            GameScreen g = ScreenConstants.screenMap[Screens.Credits];
            GalaxyGame.getInstance().screenManager.AddScreen(g);
        }
        public void MultiPlayerSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            ScreenManager screenMgr = GalaxyGame.getInstance().screenManager;

            // Three outcomes. A trial copy shows the restricted-online screen. A controlling
            // player connected with Gold gets the multiplayer screen. Anyone else gets the screen
            // saying a LIVE connection is required.
            if (Guide.IsTrialMode == true)
            {
                screenMgr.AddScreen(ScreenConstants.screenMap[Screens.DemoOnlinePlayRestricted]);
                return;
            }
            if (GalaxyGame.getInstance().controllingPlayer.playerIndex.IsConnectedGoldToLIVE())
            {
                screenMgr.AddScreen(multiPlayerScreen);
                return;
            }
            else
            {
                screenMgr.AddScreen(ScreenConstants.screenMap[Screens.XBoxLiveRequired]);
                return;
            }

        }

        /// <summary>
        /// Only the base menu reads input here. Relics input is handled from Update through
        /// HandleMenuInput.
        /// </summary>
        public override void HandleInput()
        {
            if (pauseMenuState == PauseMenuState.BaseMenu)
            {
                HandlePauseMenuInput();
            }
        }

        public void HandleMenuInput(GameTime gameTime)
        {
            if (pauseMenuState == PauseMenuState.Relics)
            {
                // Adds the frame's elapsed milliseconds. Relics input is ignored until the total
                // passes relicScreenDelay.
                relicScreen.relicScreenDelayCounter += gameTime.ElapsedGameTime.Milliseconds;
                if (relicScreen.relicScreenDelayCounter > relicScreen.relicScreenDelay)
                {
                    HandleRelicsMenuInput();
                }
            }
        }

        public void HandlePauseMenuInput()
        {
            int previousMenuItem = selectedEntry;

            #region Up
            // Up and Left both move the selection up. Down and Right both move it down.
            if ((InputManager.IsActionTriggered(InputManager.Action.CursorUp))
                || InputManager.IsActionTriggered(InputManager.Action.CursorLeft))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                selectedEntry--;

                // With six entries, moving up from 0 gives -1, which wraps to 5.
                if (selectedEntry < 0)
                    selectedEntry = MenuEntries.Count - 1;
                OnSelectMove(selectedEntry);
            }
            #endregion
            #region Down
            if ((InputManager.IsActionTriggered(InputManager.Action.CursorDown))
                || InputManager.IsActionTriggered(InputManager.Action.CursorRight))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                selectedEntry++;

                // Moving down from the last entry, 5, gives 6, which wraps to 0.
                if (selectedEntry >= MenuEntries.Count)
                    selectedEntry = 0;
                OnSelectMove(selectedEntry);
            }
            #endregion
            #region Enter a selection
            if (InputManager.IsActionTriggered(InputManager.Action.Ok))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);
                // Raises the chosen entry's Selected handler through the base MenuScreen.
                OnSelectEntry(selectedEntry);
            }
            #endregion
            #region Y Pressed
            // Y only works in trial mode. It opens the marketplace if the controlling player can
            // buy the game, and otherwise shows a screen saying they have no rights to buy.
            if (InputManager.IsGamePadYTriggered())
            {
                if (Guide.IsTrialMode)
                {
                    PlayerIndex playerIdx = GalaxyGame.getInstance().controllingPlayer.playerIndex;
                    if (playerIdx.CanBuyGame())
                    {
                        Guide.ShowMarketplace(playerIdx);
                    }
                    else
                    {
                        this.ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.DemoNoRightsToBuy]);
                    }
                }
            }
            #endregion
            // B or Back resets the pause menu state and fade, then resumes the game.
            if (InputManager.IsGamePadBTriggered() || InputManager.IsGamePadBackTriggered())
            {
                this.Reset();
                GalaxyGame.getInstance().UnPause();
            }
        }

        public void HandleRelicsMenuInput()
        {
            // Leaving with B still lets the cursor checks below run in the same frame.
            if (InputManager.IsGamePadBTriggered() || InputManager.IsGamePadBackTriggered())
            {
                pauseMenuState = PauseMenuState.BaseMenu;
            }

            #region Up
            if ((InputManager.IsActionTriggered(InputManager.Action.CursorUp))
               || InputManager.IsActionTriggered(InputManager.Action.CursorLeft))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                // Up increases the index and wraps past the last relic (5) to 0; this assumes relic types
                // run from 0 to 5.
                relicScreen.selectedRelic++;
                relicScreen.selectedRelic = (relicScreen.selectedRelic > 5) ? 0 : relicScreen.selectedRelic;
            }
            #endregion
            #region Down
            if ((InputManager.IsActionTriggered(InputManager.Action.CursorDown))
                || InputManager.IsActionTriggered(InputManager.Action.CursorRight))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                // Down goes the opposite way to Up. Moving down from 0 gives -1, which wraps to 5.
                relicScreen.selectedRelic--;
                relicScreen.selectedRelic = (relicScreen.selectedRelic < 0) ? 5 : relicScreen.selectedRelic;
            }
            #endregion
        }

        /// <summary>
        /// Returns to the base menu and restarts both fades, so the next pause fades in again.
        /// </summary>
        public void Reset()
        {
            pauseMenuState = PauseMenuState.BaseMenu;
            pauseFadeTween.Reset();
            relicScreen.relicsFadeTween.Reset();
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = GalaxyGame.getInstance().screenManager.SpriteBatch;
            sb.Begin();
            // The Darkness texture is scaled 256 times and tinted by the fading colour, giving a
            // backdrop that darkens as the alpha rises.
            sb.Draw(AssetLibrary.Darkness, Vector2.Zero, null, pauseMenuColor, 0f, Vector2.Zero, 256f, SpriteEffects.None, 1f);

            // In Relics mode only the RelicScreen is drawn over the backdrop. The menu list, Back
            // hint and trial prompt are skipped.
            if (pauseMenuState == PauseMenuState.Relics)
            {
                relicScreen.Draw(gameTime, sb);
            }
            else
            {
                sb.Draw(MainMenuScreen.BButton, backBtnPos, pauseMenuColor);
                // A black outline is drawn first and the label drawn on top, in the fading colour.
                Fonts.DrawTextOutline(sb, Fonts.Impact24, "Back", backTextPos, Color.Black, 1f, 2f);
                sb.DrawString(Fonts.Impact24, "Back", backTextPos, pauseMenuColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);


                for (int i = 0; i < MenuEntries.Count; i++)
                {
                    MenuEntry menuEntry = MenuEntries[i];

                    // An entry shows as selected only while this screen is active, so no entry is
                    // highlighted when another screen covers it.
                    bool isSelected = IsActive && (i == selectedEntry);

                    menuEntry.Draw(this, isSelected, gameTime);
                }

                //The user is in demo mode
                if (Guide.IsTrialMode)
                {
                    sb.Draw(MainMenuScreen.YButton, Constants.yBtnDemoPosition, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                    Fonts.DrawTextOutline(sb, Fonts.Impact18, "Get Full Version", Constants.demoTxtPosition, Color.Black, 1f, 1.5f);
                    sb.DrawString(Fonts.Impact18, "Get Full Version", Constants.demoTxtPosition
                        , Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
                }

            }
            sb.End();
        }

        /// <summary>
        /// Order per frame: relics input, then the fade, then the relic screen, then the base
        /// screen update.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            HandleMenuInput(gameTime);

            //Bring in graphics with slight delay
            pauseFadeTween.Update(gameTime);
            // The tween stays between 80 and 200, so the cast to byte never overflows.
            pauseMenuColor.A = (byte)pauseFadeTween.Value;
            
            relicScreen.Update(gameTime);

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
    }
}
