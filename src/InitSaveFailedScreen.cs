/*
 * Shows one pulsing message over a dimmed screen and closes on A or B. The constructor builds a
 * single MenuEntry whose Selected event, like the A/B check in HandleInput, leads to backSelected,
 * which plays the menu sound and exits. Update keeps the scale tween cycling, and Draw renders the
 * entry's text itself at that scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    /// <summary>
    /// Shown when the save on the storage device can't be opened or read; A or B goes back to the
    /// menu, from which Play tries again.
    /// </summary>
    class InitSaveFailedScreen : MenuScreen
    {
        private MenuEntry backEntry;
        /// <summary>
        /// Scale applied to the message every frame; Update resets it whenever it completes, so the
        /// pulse never stops.
        /// </summary>
        Tween scaleTween = new Tween(.97f, 1f, .8f, new Function(Function.PingPong));

        public InitSaveFailedScreen() : base()
        {
            backEntry = new MenuEntry("Unable to load from device. Press A to go back", 0);
            backEntry.Font = Fonts.Impact24;
            backEntry.Selected += backSelected;
            MenuEntries.Add(backEntry);
        }

        public void backSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
            ExitScreen();
        }

        /// <summary>
        /// Replaces MenuScreen's input handling without calling it, so cursor moves and its Back
        /// action are not checked here; backSelected never reads the null event args.
        /// </summary>
        public override void HandleInput()
        {
            if (InputManager.IsGamePadATriggered() || InputManager.IsGamePadBTriggered())
                backSelected(this, null);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            scaleTween.Update(gameTime);
            if (scaleTween.IsComplete()) scaleTween.Reset();

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, AssetLibrary.transparent1, 0.0f, Vector2.Zero, 256f, SpriteEffects.None, 1f);
            // The black outline is drawn before the white fill so the fill sits on top, and both
            // use the same scale so they line up.
            Fonts.DrawCenteredTextOutline(spriteBatch, backEntry.Font, backEntry.Text, GameProperties.ScreenCenterLow, Color.Black, scaleTween.Value, 3f);
            Fonts.DrawCenteredText(spriteBatch, backEntry.Font, backEntry.Text, GameProperties.ScreenCenterLow, Color.White, scaleTween.Value);
            spriteBatch.End();
        }
    }
}
