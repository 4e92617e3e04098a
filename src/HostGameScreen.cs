/*
 * A menu screen where the host sets the player count and starts hosting, or goes back. The
 * constructor builds three entries, each wired to a handler. LoadContent then lays them out in a
 * column. The player count is read from and written to the game-wide MultiPlayerSettings. Starting
 * a game creates a new NetworkManager, turns on online play and hands control back to the parent
 * select screen through ExitFromChild.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    class HostGameScreen : MenuScreen
    {
        MultiPlayerSelectScreen parent;

        MenuEntry playerCountEntry;
        MenuEntry createGameEntry;
        MenuEntry backEntry;

        public HostGameScreen(MultiPlayerSelectScreen parent)
        {
            this.parent = parent;
            // The post-incremented counter gives each entry its index in the menu order: 0 for
            // players, 1 for start, 2 for back.
            int entryCount = 0;

            DrawGameLogo = false;

            playerCountEntry = new MenuEntry("Players: " + GalaxyGame.getInstance().multiPlayerSettings.gamerCount, entryCount++);
            playerCountEntry.Font = Fonts.Impact30;
            // This placeholder position is overwritten in LoadContent, so only the vertical order
            // set there matters.
            playerCountEntry.Position = new Vector2(500, 0);
            this.playerCountEntry.Selected += new EventHandler<MenuEntrySelectedEventArgs>(PlayerCountSelected);
            MenuEntries.Add(playerCountEntry);

            createGameEntry = new MenuEntry("Start Hosting Game ", entryCount++);
            createGameEntry.Font = Fonts.Impact30;
            createGameEntry.Position = new Vector2(500, 0);
            this.createGameEntry.Selected += new EventHandler<MenuEntrySelectedEventArgs>(CreateGameSelected);
            MenuEntries.Add(createGameEntry);

            backEntry = new MenuEntry("Back", entryCount++);
            backEntry.Font = Fonts.Impact30;
            backEntry.Position = new Vector2(500, 0);
            this.backEntry.Selected += new EventHandler<MenuEntrySelectedEventArgs>(BackSelected);
            MenuEntries.Add(backEntry);
        }

        public override void LoadContent()
        {
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // The entries are centred 200 pixels left of screen centre and spaced 60 pixels
                // apart starting one step down. The three entries land at y = 260, 320 and 380.
                MenuEntries[i].Position = new Vector2(
                    (int)GameProperties.ScreenCenterPoint.X - 200,
                    200 + 60 * (i + 1));
            }
        }


        public void PlayerCountSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            MultiPlayerSettings mps = GalaxyGame.getInstance().multiPlayerSettings;
            // Cycles the count upward and wraps to 2 after 4, so repeated presses give 2, 3, 4, 2.
            // The label is rebuilt afterwards so the shown number matches the setting.
            mps.gamerCount = mps.gamerCount < 4 ? (mps.gamerCount = mps.gamerCount + 1) : 2;
            this.playerCountEntry.Text = "Players: " + mps.gamerCount;
        }

        public void CreateGameSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            GalaxyGame.getInstance().networkManager = new NetworkManager();
            GalaxyGame.getInstance().onlinePlay = true;
            // Creating the NetworkManager and setting onlinePlay before ExitFromChild means the
            // parent sees online play already set up when it regains control.
            parent.ExitFromChild(this);
        }

        public void BackSelected(object sender, EventArgs e)
        {
            ExitScreen();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            // A dark overlay is stretched by a factor of 256 from the top-left corner with a
            // translucent tint, dimming whatever is behind the menu.
            spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, AssetLibrary.transparent1, 0.0f, Vector2.Zero, 256, SpriteEffects.None, 1f);
            // Draw each menu entry in turn.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                // Only the active screen shows a highlight, so the entry at selectedEntry is not
                // highlighted while another screen has focus.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);
            }

            spriteBatch.End();
        }
    }
}
