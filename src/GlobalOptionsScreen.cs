/*
 * Builds the options menu with five entries: music volume, controls, Y-axis and X-Z-axis
 * inversion, and back. Selecting an entry changes a setting or opens or closes a screen. The axis
 * labels are rebuilt from Settings on every Update, so a toggle shows on the next frame. The
 * layout differs when the menu is opened from the pause screen, and that also adds a dim overlay.
 */
using com.obmefen.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System;

namespace AvatarGalaxy
{
    class GlobalOptionsScreen : MenuScreen
    {
        private MenuEntry musicToggleEntry;
        private MenuEntry controlsEntry;
        private MenuEntry yAxisEntry;
        private MenuEntry xzAxisEntry;
        private MenuEntry backEntry;

        private static String yText = "Y Axis: ";
        private static String xzText = "X-Z Axis: ";

        /// <summary>
        /// These hold only the label prefix until the first Update appends Normal or Inverted.
        /// </summary>
        private String yControlText = yText;
        private String xzControlText = xzText;

        public bool fromPauseScreen = false;

        public GlobalOptionsScreen()
            : base()
        {
            // count++ gives each entry its index in creation order.
            int count = 0;
            musicToggleEntry = new MenuEntry("Music Volume: " + GalaxyGame.getInstance().musicManager.Step, count++);
            musicToggleEntry.Font = Fonts.Impact30;
            musicToggleEntry.Position = new Vector2(500, 0);
            musicToggleEntry.Selected += MusicToggleSelected;
            MenuEntries.Add(musicToggleEntry);

            controlsEntry = new MenuEntry("View Controls", count++);
            controlsEntry.Font = Fonts.Impact30;
            controlsEntry.Position = new Vector2(500, 0);
            controlsEntry.Selected += ControlsSelected;
            MenuEntries.Add(controlsEntry);

            yAxisEntry = new MenuEntry(yControlText, count++);
            yAxisEntry.Font = Fonts.Impact30;
            yAxisEntry.Position = new Vector2(500, 0);
            yAxisEntry.Selected += YSelected;
            MenuEntries.Add(yAxisEntry);

            xzAxisEntry = new MenuEntry(xzControlText, count++);
            xzAxisEntry.Font = Fonts.Impact30;
            xzAxisEntry.Position = new Vector2(500, 0);
            xzAxisEntry.Selected += XZSelected;
            MenuEntries.Add(xzAxisEntry);

            backEntry = new MenuEntry("Back", count++);
            backEntry.Font = Fonts.Impact30;
            backEntry.Position = new Vector2(500, 0);
            backEntry.Selected += BackSelected;
            MenuEntries.Add(backEntry);

            // Overrides the placeholder positions: X at screen centre + 200, Y at 270, 320, 370,
            // 420 and 470 for the five entries.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].Position = new Vector2((int)GameProperties.ScreenCenterPoint.X + 200, 220 + 50 * (i + 1));
            }
        }
        
        /// <summary>
        /// Moves the entries to centre - 200, with Y from 230 to 430. It does not set
        /// fromPauseScreen; the caller sets that separately.
        /// </summary>
        public void setOptionsFromPauseScreen()
        {
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].Position = new Vector2((int)GameProperties.ScreenCenterPoint.X - 200, 180 + 50 * (i + 1));
            }
        }

        public void MusicToggleSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
            // Reads Step again after adjusting, so the label shows the new level.
            GalaxyGame.getInstance().musicManager.AdjustVolume();
            musicToggleEntry.Text = "Music Volume: " + GalaxyGame.getInstance().musicManager.Step;
        }

        public void YSelected(Object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
            // Any value other than 1 becomes 1; 1 becomes -1.
            Settings.yControl = Settings.yControl == 1 ? -1 : 1;

        }

        public void XZSelected(Object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
            Settings.xzControl = Settings.xzControl == 1 ? -1 : 1;

        }

        public void ControlsSelected(Object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);
            // Pushes the shared instance from ScreenConstants.screenMap, so ScreenConstants.Init
            // must have run before this is selected.
            this.ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.Controls]);
        }

        public void BackSelected(object sender, EventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
            ExitScreen();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            yControlText = yText + (Settings.yControl == 1 ? "Normal" : "Inverted");
            xzControlText = xzText + (Settings.xzControl == 1 ? "Normal" : "Inverted");

            yAxisEntry.Text = yControlText;
            xzAxisEntry.Text = xzControlText;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            if (fromPauseScreen)
            {
                // Scaling the Darkness texture by 256 stretches it over the screen behind the
                // menu.
                spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, AssetLibrary.transparent1, 0, Vector2.Zero, 256, SpriteEffects.None, 1.0f);
            }
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];
                // An entry is highlighted only while this screen is active and the entry is the
                // selected one.
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntry.Draw(this, isSelected, gameTime);
            }

            spriteBatch.End();
        }
    }
}
