using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    /// <summary>
    /// Menu screen that allows the user to host / join a nultiplayer game or return to the prev menu.
    /// </summary>
    class MultiPlayerSelectScreen : MenuScreen
    {

        #region Entries

        /// <summary>
        /// Entry for hosting session screen
        /// </summary>
        MenuEntry createSessionEntry;

        /// <summary>
        /// Entry for join session screen
        /// </summary>
        MenuEntry joinSessionEntry;

        /// <summary>
        /// Entry for current session if it exists
        /// </summary>
        MenuEntry endSessionEntry;

        /// <summary>
        /// Menu entry for going back to the previous screen
        /// </summary>
        MenuEntry backEntry;

        /// <summary>
        /// Entry for hosting a new game screen
        /// </summary>
        HostGameScreen hostGameScreen;

        #endregion Entries

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MultiPlayerSelectScreen()
        {
            // The indices passed to the entries follow construction order, not the order in which
            // they are later added to MenuEntries.
            int i = 0;
            // End game entry
            endSessionEntry = new MenuEntry("End Online Session", i++);
            endSessionEntry.Font = Fonts.Impact30;
            // These positions are overwritten by LoadContent and SetMenuOptions, which lay the
            // entries out vertically by list index.
            endSessionEntry.Position = new Vector2(500, 0);
            // The end-session entry is not added here; SetMenuOptions adds it only when an online
            // session is running.
            endSessionEntry.Selected += EndOnlineSession;

            // Create a Create Session Entry
            createSessionEntry = new MenuEntry("Host Game", i++);
            createSessionEntry.Font = Fonts.Impact30;
            createSessionEntry.Position = new Vector2(500, 0);
            createSessionEntry.Selected += CreateSessionSelected;
            MenuEntries.Add(createSessionEntry);

            // Join Session Entry
            joinSessionEntry = new MenuEntry("Join Game", i++);
            joinSessionEntry.Font = Fonts.Impact30;
            joinSessionEntry.Position = new Vector2(500, 50);
            joinSessionEntry.Selected += JoinSessionSelected;
            MenuEntries.Add(joinSessionEntry);

            // Back Entry
            backEntry = new MenuEntry("Back", i++);
            backEntry.Font = Fonts.Impact30;
            backEntry.Position = new Vector2(500, 50);
            backEntry.Selected += BackSelected;
            MenuEntries.Add(backEntry);

            // Host game screen
            hostGameScreen = new HostGameScreen(this);
        }

        /// <summary>
        /// Closes the child screen first and then this screen, so one call returns two levels up
        /// the screen stack.
        /// </summary>
        public void ExitFromChild(MenuScreen child)
        {
            // Exit from child
            child.ExitScreen();

            // Exit from host game screen
            ExitScreen();
        }

        /// <summary>
        /// Depending on whether an online session is going or not, set the
        /// menu options appropriately
        /// </summary>
        public void SetMenuOptions()
        {
            // The entry list is rebuilt from scratch on every call, so calling this again when
            // online play starts or stops swaps the visible entries without duplicating them.
            MenuEntries.Clear();

            // End Online Session if it's started
            if (GalaxyGame.getInstance().onlinePlay)
            {
                // While online play is on, only End Online Session and Back are listed; the host
                // and join entries are offered only when offline.
                MenuEntries.Add(endSessionEntry);
            } else
            {
                MenuEntries.Add(createSessionEntry);
                MenuEntries.Add(joinSessionEntry);
            }
            MenuEntries.Add(backEntry);

            // Assign all entries the same position, accounting for different widths
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // Entries are stacked 60 pixels apart starting at y = 260, all 200 pixels left of
                // screen centre; with three entries they land at y = 260, 320 and 380.
                MenuEntries[i].Position = new Vector2((int)GameProperties.ScreenCenterPoint.X - 200,
                                                      200 + 60 * (i + 1));
            }
        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            // Repeats the layout from SetMenuOptions for the entries present at load time, so the
            // menu is placed correctly even if SetMenuOptions has not run yet.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].Position = new Vector2((int)GameProperties.ScreenCenterPoint.X - 200,
                                                      200 + 60 * (i + 1));
            }
        }
        #endregion Initialization


        #region Handle Input

        /// <summary>
        /// Event handler for when the End Game menu entry is selected.
        /// </summary>
        public void EndOnlineSession(object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);
            // End session
            GalaxyGame.getInstance().endSession();
            // This screen closes right after the session ends, so it is never shown with a stale
            // End Online Session entry.
            ExitScreen();
        }

        /// <summary>
        /// Event handler for when the Create Session menu entry is selected.
        /// </summary>
        public void CreateSessionSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);

            // Add session
            ScreenManager.AddScreen(hostGameScreen);
        }

        /// <summary>
        /// Event handler for when the Join Session menu entry is selected.
        /// </summary>
        public void JoinSessionSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);
            ScreenManager.AddScreen(new JoinGameScreen(this));
        }

        /// <summary>
        /// Event handler for when the User selects to return to the main
        /// menu.
        /// </summary>
        public void BackSelected(object sender, EventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);
            ExitScreen();
        }
        #endregion Handle Input

        #region Update and Draw

        /// <summary>
        /// Overrides update
        /// </summary>
        /// <param name="gameTime">Elapsed game time</param>
        /// <param name="otherScreenHasFocus">If another screen is covering this screen</param>
        /// <param name="coveredByOtherScreen">If the screen is covered by another screen</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Overrides draw
        /// </summary>
        /// <param name="gameTime">Elapsed game time</param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            // Darken rest of screen with a rectangle
            spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, AssetLibrary.transparent1, 0, Vector2.Zero, 256, SpriteEffects.None, 1);


            // Draw each menu entry in turn.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                // Only the active screen draws a selection highlight, so no entry looks selected
                // while a child screen has focus.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
            }

            spriteBatch.End();
        }

        #endregion Update and Draw
    }
}
