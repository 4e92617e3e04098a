#region File Described
//-----------------------------------------------------------------------------
// ExitConfirmScreen.cs
//
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using com.obmefen.axe;
#endregion

namespace AvatarGalaxy
{
    /// <summary>
    /// The confirm exit screen that asks the player if they want to close
    /// the application.
    /// </summary>
    class ExitConfirmScreen : MenuScreen
    {
        /// <summary>
        /// Title text, drawn in the large font above screen centre.
        /// </summary>
        private String message1 = "Quit game?";
        private Vector2 message1Pos;
        
        private String message2 = "Are you sure?";
        private Vector2 message2Pos;

		/// <summary>
		/// Top-left corners of the A and B button images in screen pixels.
		/// </summary>
		private Vector2 APosition = new Vector2(300, 500);
		private Vector2 CancelTextOffset;
		
		private Vector2 BPosition = new Vector2(870, 500);
		private Vector2 QuitTextOffset;
		
        /// <summary>
        /// Scale pulse between 0.97 and 1.0, which Update restarts whenever it finishes so the text
        /// keeps pulsing.
        /// </summary>
        private Tween scaleTween = new Tween (0.97f, 1.0f, 0.8f , new Function ( Function.PingPong ) ) ;

        /// <summary>
        /// Only Y is used; Update copies the inherited transition tween into it so all drawing
        /// slides together as the screen leaves.
        /// </summary>
        Vector2 transitionOffset = new Vector2(0, 0);

		/// <summary>
		/// Set once the player confirms while saving is enabled; from then input is ignored and
		/// Update waits for the save before exiting.
		/// </summary>
		public bool acceptedExitSavePending = false;
		/// <summary>
		/// Milliseconds to wait after confirming before the save state is checked.
		/// </summary>
		public float saveDelay = 300;
		public float saveDelayCounter = 0;
        /// <summary>
        /// Constructor for the screen.
        /// </summary>
		public ExitConfirmScreen()
        {
			DrawGameLogo = false;
			message1Pos = new Vector2(GameProperties.ScreenCenterPoint.X, GameProperties.ScreenCenterPoint.Y - 100);
			message2Pos = new Vector2(GameProperties.ScreenCenterPoint.X, GameProperties.ScreenCenterPoint.Y + 30);

			
			// The quit label is placed beside the A button and the cancel label beside B.
			QuitTextOffset = new Vector2(APosition.X + 65, APosition.Y + 5);
			// With the default button positions this gives (365, 505) for the quit label and (935,
			// 505) for the cancel label.
			CancelTextOffset = new Vector2(BPosition.X + 65, BPosition.Y + 5);
        }
		
		/// <summary>
		/// Clears the pending save and its counter so the screen can be shown again;
		/// StorageManager.exiting keeps whatever it was set to.
		/// </summary>
		public void Reset()
		{
			acceptedExitSavePending = false;
			saveDelayCounter = 0;
		}
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            scaleTween.Update(gameTime);

            if (scaleTween.IsComplete())
                scaleTween.Reset();
            
            transitionOffset.Y = transitionOffTween.Value;


			// Exit waits for two things: more than 300 ms since confirming, and the storage
			// manager reporting NotSaving. At 16 ms frames the counter passes 300 on the 19th
			// frame, and from then the state is checked each frame until the save ends.
			if (acceptedExitSavePending)
			{
				saveDelayCounter += gameTime.ElapsedGameTime.Milliseconds;
				if (saveDelayCounter > saveDelay)
				{
					if (StorageManager.getInstance().SavingState == SavingState.NotSaving)
						GalaxyGame.getInstance().ExitGame();
				}
			}
			
			base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Once a save is pending, input is no longer read, so A cannot queue a second SaveAll.
        /// </summary>
        public override void HandleInput()
        {
			if (!acceptedExitSavePending)
			{
				HandleMenuInput();
			}
        }


        public void HandleMenuInput()
        {
            // With saving on, A queues a SaveAll and leaves the exit to Update; otherwise the game
            // exits at once.
            if (InputManager.IsGamePadATriggered())
            {
				if (GalaxyGame.getInstance().saving)
				{
					acceptedExitSavePending = true;
					StorageManager.exiting = true;
					StorageManager.getInstance().CreateStorageRequest(StorageOperation.SaveAll);
				}
				else
				{
					GalaxyGame.getInstance().ExitGame();
				}
            }
            else if (InputManager.IsGamePadBTriggered())
            {
				// B resets the pause menu before this screen closes, so the screen underneath
				// shows up in its starting state.
				GalaxyGame.getInstance().mainMenuScreen.pauseMenuScreen.Reset();
				
				ExitScreen();
            }
        }

        
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
 
			// The darkness texture is drawn 256 times its size with a tinted colour, dimming the
			// screen behind the dialog.
			spriteBatch.Draw(AssetLibrary.Darkness, Vector2.Zero, null, AssetLibrary.transparent1, 
			                     0, Vector2.Zero, 
			                     256, SpriteEffects.None, 0);
			
			if (!acceptedExitSavePending)
			{
				// Each text is drawn twice, a black outline first and then the white text over it,
				// so the outline stays behind.
				Fonts.DrawCenteredTextOutline(spriteBatch, Fonts.Impact72, message1, message1Pos + transitionOffset, Color.Black, scaleTween.Value, 5);
				Fonts.DrawCenteredText(spriteBatch, Fonts.Impact72, message1, message1Pos + transitionOffset, Color.White, scaleTween.Value);
				
				Fonts.DrawCenteredTextOutline(spriteBatch, Fonts.Impact30, message2, message2Pos + transitionOffset, Color.Black, scaleTween.Value, 3);
				Fonts.DrawCenteredText(spriteBatch, Fonts.Impact30, message2, message2Pos + transitionOffset, Color.White, scaleTween.Value);
				
				spriteBatch.Draw(MainMenuScreen.AButton, APosition + transitionOffset, null, Color.White,
			                     0, Vector2.Zero, 1, SpriteEffects.None, 0);
				
				spriteBatch.Draw(MainMenuScreen.BButton, BPosition + transitionOffset, null, Color.White,
			                     0, Vector2.Zero, 1, SpriteEffects.None, 0);
				
				Fonts.DrawTextOutline(spriteBatch, Fonts.Impact24, "Yes, Quit", QuitTextOffset + transitionOffset, Color.Black, 1, 2);
				spriteBatch.DrawString(Fonts.Impact24, "Yes, Quit", QuitTextOffset + transitionOffset, Color.White);
				
				Fonts.DrawTextOutline(spriteBatch, Fonts.Impact24, "No, Go Back", CancelTextOffset + transitionOffset, Color.Black, 1, 2);
				spriteBatch.DrawString(Fonts.Impact24, "No, Go Back", CancelTextOffset + transitionOffset, Color.White);
			}
			else
			{	
				// While the save is pending, only a centred "Saving" label is drawn, without the
				// pulse.
				Fonts.DrawCenteredTextOutline(spriteBatch, Fonts.Impact72, "Saving", GameProperties.ScreenCenterPoint + transitionOffset, Color.Black, 1, 2);
				Fonts.DrawCenteredText(spriteBatch, Fonts.Impact72, "Saving", GameProperties.ScreenCenterPoint + transitionOffset, Color.White);
			
			}
				
			spriteBatch.End();
        }
    }
}
