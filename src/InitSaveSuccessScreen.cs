/*
 * Shows a pulsing save-confirmation message over a darkened screen and hands control to the game's
 * continueSelected when the player presses A or B. A looping scale tween, advanced in Update, sets
 * the text size in Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    class InitSaveSuccessScreen : MenuScreen
    {
        private MenuEntry continueEntry;
        /// <summary>
        /// Ping-pongs between .97 and 1 over .8; Update resets it on completion so the pulse
        /// repeats.
        /// </summary>
        Tween scaleTween = new Tween(.97f, 1f, .8f, new Function(Function.PingPong));

        public InitSaveSuccessScreen() : base()
        {
            int i = 0;
            continueEntry = new MenuEntry("Saved to device. Press A when Ready", i++);
            continueEntry.Font = Fonts.Impact24;
            continueEntry.Position = new Vector2(500, 0);

            continueEntry.Selected += continueSelected;

            MenuEntries.Add(continueEntry);
            for (int j = 0; j < MenuEntries.Count; j++)
            {
                // Overwrites the position set above; for the single entry j is 0, giving x at
                // screen centre minus 250 and y of 330 + 50 = 380.
                MenuEntries[j].Position = new Vector2((int)GameProperties.ScreenCenterPoint.X - 250, 330 + (50 * (j + 1)));
            }
        }

        public void continueSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            GalaxyGame.getInstance().continueSelected(this, e); 
        }

        public override void HandleInput()
        {

            // Either button confirms; null is passed as the event args, which continueSelected
            // forwards unchanged.
            if (InputManager.IsGamePadATriggered() || InputManager.IsGamePadBTriggered())
                continueSelected(this, null);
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
            // Darkness is scaled 256 times and tinted by transparent1, giving .85 alpha under the
            // text.
            spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, AssetLibrary.transparent1, 0.0f, Vector2.Zero, 256f, SpriteEffects.None, 1f);
            Fonts.DrawCenteredTextOutline(spriteBatch, continueEntry.Font, continueEntry.Text, GameProperties.ScreenCenterLow, Color.Black, scaleTween.Value, 3f);
            Fonts.DrawCenteredText(spriteBatch, continueEntry.Font, continueEntry.Text, GameProperties.ScreenCenterLow, Color.White, scaleTween.Value);
            spriteBatch.End();
        }
    }
}
