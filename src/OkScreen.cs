/*
 * Shows a modal message with a pulsing A-button "Ok" prompt. It closes when any of four gamepads
 * newly presses A, B or Back. HandleInput keeps current and previous pad states per player to
 * detect presses, and it ignores input on its first call. Draw advances the looping prompt tween
 * itself. Equality and hashing use only the ID, so screens with the same ID count as the same
 * screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using com.obmefen.axe;
using System;
using System.Resources;
namespace AvatarGalaxy
{
    class OkScreen : GameScreen
    {
        private String message;
        private SpriteFont font;
        /// <summary>
        /// Indexed by the PlayerIndex value, 0 to 3, for the four pads.
        /// </summary>
        private GamePadState[] currentGamePadState = new GamePadState[4];
        private GamePadState[] lastGamePadState = new GamePadState[4];
        int ID = 0;

        public OkScreen(String message, SpriteFont font, int ID)
        {
            //  Ensures that the screen on which this message is shown
            //  is rendered but no longer responds to any input
            this.IsPopup = true;
            this.message = message;
            this.font = font;
            this.ID = ID;
            this.DrawGameLogo = false;
        }


        public override void LoadContent()
        {
        }

        bool inputCaptured = false;
        public override void HandleInput()
        {

            //check if OK has just been pressed and exit if so
            for (PlayerIndex id = PlayerIndex.One; id <= PlayerIndex.Four; id += 1)
            {
                lastGamePadState[(int)id] = currentGamePadState[(int)id];
                currentGamePadState[(int)id] = GamePad.GetState(id);

                //this is an extra bit that requires the player to let go of
                //the button first, that way it doesn't continue instantly
                //if the button is held down when popup shows up.
                if (inputCaptured)
                {

                    // A press counts only on the frame it goes from released to pressed, so a
                    // button held from before never fires.
                    if (
                        (currentGamePadState[(int)id].Buttons.B == ButtonState.Pressed &&
                        lastGamePadState[(int)id].Buttons.B == ButtonState.Released) ||
                        (currentGamePadState[(int)id].Buttons.A == ButtonState.Pressed &&
                        lastGamePadState[(int)id].Buttons.A == ButtonState.Released) ||
                        (currentGamePadState[(int)id].Buttons.Back == ButtonState.Pressed &&
                        lastGamePadState[(int)id].Buttons.Back == ButtonState.Released)
                        )
                    {
                        ExitScreen();
                    }
                }
            }
            // Set only after the first full pass, so the first call just records states and cannot
            // close the screen.
            inputCaptured = true;
        }

        Color bgColor = new Color(1f, 1f, 1f, .85f);
        Vector2 aBtnPosition = new Vector2(500, 580);
        Vector2 okTxtPosition = new Vector2(570, 570);

        public override void Draw(GameTime gameTime)
        {
            // The tween is advanced in Draw and reset when complete, so the prompt pulses for as
            // long as the screen is drawn.
            aButtonTween.Update(gameTime);
            if (aButtonTween.IsComplete())
            {
                aButtonTween.Reset();
            }
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Immediate mode draws in call order, so each text outline lands under its fill.
            // NonPremultiplied blending applies the 0.85 alpha of bgColor directly.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, bgColor, 0, Vector2.Zero, 256, SpriteEffects.None, 0.0f);
            Fonts.DrawCenteredTextOutline(spriteBatch, font, message, GameProperties.ScreenCenterPoint, Color.Black, 1, 2);
            Fonts.DrawCenteredText(spriteBatch, font, message, GameProperties.ScreenCenterPoint, Color.White);
            spriteBatch.Draw(MainMenuScreen.AButton, aBtnPosition, null, Color.White, 0, Vector2.Zero, aButtonTween.Value, SpriteEffects.None, 1);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact36, "Ok", okTxtPosition, Color.Black, aButtonTween.Value, 2);
            spriteBatch.DrawString(Fonts.Impact36, "Ok", okTxtPosition, Color.White, 0, Vector2.Zero, aButtonTween.Value, SpriteEffects.None, 1);
            spriteBatch.End();
        }

        /// <summary>
        /// Equals compares only ID, so the hash is the ID too.
        /// </summary>
        public override int GetHashCode()
        {
            return ID;
        }
        /// <summary>
        /// Returns false for null or any non-OkScreen. Two OkScreens with the same ID are equal
        /// even if their messages differ.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (!(o is OkScreen))
                return false;
            else
            {
                OkScreen screen = (OkScreen)o;
                return screen.ID == this.ID;
            }

        }
        private Tween aButtonTween = new Tween(1f, 1.1f, 1.2f, new Function(Function.PingPong));
    }
}
