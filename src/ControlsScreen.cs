/*
 * A popup screen that draws the controls image at the top-left corner with the game logo hidden.
 * It closes on Ok, on Back, or when the gamepad's left trigger is triggered.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace AvatarGalaxy
{
    class ControlsScreen : GameScreen
    {
        public ControlsScreen()
            : base()
        {
            this.DrawGameLogo = false;
            this.IsPopup = true;
        }

        public override void LoadContent()
        {
        }

        public override void HandleInput()
        {
            // Any one of the three inputs closes the screen. There is no other way out of it here.
            if (InputManager.IsActionTriggered(InputManager.
                Action.Ok) || InputManager.IsActionTriggered(InputManager.
                Action.Back) || InputManager.IsGamePadLeftTriggerTriggered())
            {
                ExitScreen();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch sb = this.ScreenManager.SpriteBatch;
            // Immediate mode with NonPremultiplied blending treats the texture's alpha as
            // straight, not premultiplied. White leaves the image's colours unchanged.
            sb.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            sb.Draw(AssetLibrary.Controls, Vector2.Zero, Color.White);

            sb.End();
        }
    }
}
