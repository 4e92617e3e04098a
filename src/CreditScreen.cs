/*
 * A popup credits screen. LoadContent fetches a background texture, and HandleInput closes the
 * screen on Ok, Back or the left trigger. Draw clears to black, lays down the translucent
 * background, writes four text blocks and animates an A-button prompt. Each text block is drawn
 * twice at the same position, first as a black outline and then as white text, so the outline sits
 * behind the fill.
 */
using com.dreamwagon.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    class CreditScreen : GameScreen
    {
         
        Texture2D background;
        public static string creditsMain = " Sam Rowe          - Game Programming & Design \n Lee Hart          - Axe Game Engine \n    Follow us!       studio.example \n\n";
        public static string creditsMusic = " Music: 'Buntling', 'Distant Lands', 'Esterwinds' \n           ' Spectral Manor', 'Super Kukicha' by Chris Lane\n";
        public static string creditsSpecial = " Special Thanks - techcraft engine team - techcraft.codeplex.com";
        public static string gameVersion = " Version: 0.9.1";

        public static Vector2 mainPos = new Vector2(350f, 340f);
        public static Vector2 musicPos = new Vector2(350f, 450f);
        public static Vector2 specialPos = new Vector2(350f, 540f);
        public static Vector2 versionPos = new Vector2(840f, 230f);
        Vector2 aBtnPosition = new Vector2(500f, 590f);
        Vector2 okTxtPosition = new Vector2(570f, 580f);

        /// <summary>
        /// Ping-pongs between 1 and 1.1 over 1.2. Draw resets it on completion, so the pulse loops
        /// for as long as the screen is drawn.
        /// </summary>
        Tween aButtonTween = new Tween(1f, 1.1f, 1.2f, new Function(Function.PingPong));

        public CreditScreen()
        {
            IsPopup = true;
        }

        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            background = content.Load<Texture2D>("UI\\darkness");
        }


        public override void HandleInput()
        {
            if (InputManager.IsActionTriggered(InputManager.Action.Ok) || InputManager.IsActionTriggered(InputManager.Action.Back) ||
              InputManager.IsGamePadLeftTriggerTriggered())
            {
                this.ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            aButtonTween.Update(gameTime);
            // The tween is advanced inside Draw, so its pulse follows the game time passed to each
            // draw call.
            if (aButtonTween.IsComplete())
            {
                aButtonTween.Reset();
            }

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.GraphicsDevice.Clear(Color.Black);


            // NonPremultiplied blending lets the 0.85 alpha in the background's tint act as plain
            // straight alpha.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            // Drawn from the origin at 256 times its size with 85 percent opacity.
            spriteBatch.Draw(background, Vector2.Zero, null,
                                    new Color(1f, 1f, 1f, 0.85f), 0f, Vector2.Zero, 256f, SpriteEffects.None, 0);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact18, creditsMain, mainPos, Color.Black, 1f, 4f);
            spriteBatch.DrawString(Fonts.Impact18, creditsMain, mainPos, Color.White);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact18, creditsMusic, musicPos, Color.Black, 1f, 4f);
            spriteBatch.DrawString(Fonts.Impact18, creditsMusic, musicPos, Color.White);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact18, creditsSpecial, specialPos, Color.Black, 1f, 4f);
            spriteBatch.DrawString(Fonts.Impact18, creditsSpecial, specialPos, Color.White);

            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact18, gameVersion, versionPos, Color.Black, 1f, 4f);
            spriteBatch.DrawString(Fonts.Impact18, gameVersion, versionPos, Color.White);

            // The tween value scales the button and the Ok label together, so both pulse in step.
            // The outline and fill use the same scale, so they stay aligned.
            spriteBatch.Draw(MainMenuScreen.AButton, aBtnPosition, null, Color.White, 0f, Vector2.Zero, aButtonTween.Value, SpriteEffects.None, 1f);
            Fonts.DrawTextOutline(spriteBatch, Fonts.Impact36, "Ok", okTxtPosition, Color.Black, aButtonTween.Value, 3f);
            spriteBatch.DrawString(Fonts.Impact36, "Ok", okTxtPosition, Color.White, 0f, Vector2.Zero, aButtonTween.Value, SpriteEffects.None, 1f);
 
            spriteBatch.End();
        }

    }
}
