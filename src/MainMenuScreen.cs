/*
 * Runs the front end through three stages read from the shared game-manager state. In DWLogo it
 * updates and draws the logo screen until it reports completion, then switches to PressStart. In
 * PressStart it pulses a "press start" sprite and waits for Start on any of four pads or Enter; a
 * press binds a known player, switches to MainMenu and starts a camera zoom and a logo-shrink
 * tween. In MainMenu it moves the selection with wrap-around, fires the chosen entry's handler,
 * and offers the marketplace on Y in trial mode. Update, Draw and HandleInput each branch on the
 * same state value, so one assignment moves all three to the next stage.
 */
using System;
using com.obmefen.axe;
using AvatarGalaxy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    class MainMenuScreen : MenuScreen
    {
        /// <summary>
        /// Driven only while the state is DWLogo; its completion is what moves the game on to
        /// PressStart.
        /// </summary>
        DWLogoScreen dwLogoScreen = new DWLogoScreen();

        Texture2D pressStartTexture;
        Vector2 pressStartOrigin;
        /// <summary>
        /// Static so other code can read them; they stay null until LoadContent has run.
        /// </summary>
        public static Texture2D XButton, YButton, AButton, BButton;

        /// <summary>
        /// Set once a player starts; from then on Update advances gameLogoScaleTween each frame
        /// until it completes.
        /// </summary>
        public bool transitionFromStart = false;

        /// <summary>
        /// Its Value is the logo scale in DrawMainMenu; until transitionFromStart is set the tween
        /// is never updated, so the logo keeps whatever Value the tween holds before its first
        /// update.
        /// </summary>
        public Tween gameLogoScaleTween = new Tween(0.9f, 0.6f, 0.9f, new Function(Function.Bounce));

        MenuEntry playGameEntry, optionsEntry, creditsEntry, quitEntry;
        /// <summary>
        /// Value is cast to byte as the sprite alpha, so the 40 and 255 endpoints keep it in byte
        /// range; Update resets it whenever it completes, so the pulse repeats.
        /// </summary>
        Tween pressStartTween = new Tween(40, 255, 1.2f, new Function(Function.PingPong));
        /// <summary>
        /// Alpha 80 is only what shows before the first Update writes the tween value into A.
        /// </summary>
        Color pressStartColor = new Color(255, 255, 255, 80);
        /// <summary>
        /// Lets the loop that marks every player local run on the first successful start only.
        /// </summary>
        bool isFirstStart = true;

        GlobalOptionsScreen globalOptionsScreen = null;
        /// <summary>
        /// Created in LoadContent, not here, so it is null until content is loaded.
        /// </summary>
        public PauseMenuScreen pauseMenuScreen=null; //share the pause screen with the main menu screen



        #region Initialization
        /// <summary>
        /// The main menu screen is the first thing displayed when the game starts up.
        /// </summary>
        public MainMenuScreen()
        {
            // ScreenManager.Draw uses the last visible screen's flag to draw a fixed 0.6-scale
            // logo; turning it off leaves the logo to DrawMainMenu, which scales it by the tween.
            DrawGameLogo = false;

            // Create our menu entries.
            int menuIdx = 0;
            // The post-increment gives the entries indices 0 to 3 in list order, and that index is
            // what each Selected event reports; the positions set here are replaced in
            // LoadContent.
            playGameEntry = new MenuEntry("Play",menuIdx++);
            playGameEntry.Font = Fonts.Impact36;
            playGameEntry.Position = new Vector2(770, 0.0f);
            playGameEntry.Selected += NewGameSelected;
            playGameEntry.SelectedTextColor = Color.SkyBlue;
            MenuEntries.Add(playGameEntry);

            optionsEntry = new MenuEntry("Settings",menuIdx++);
            optionsEntry.Font = Fonts.Impact36;
            optionsEntry.Position = new Vector2(770, 50.0f);
            optionsEntry.Selected += OptionsSelected;
            optionsEntry.SelectedTextColor = Color.SkyBlue;
            MenuEntries.Add(optionsEntry);

            creditsEntry = new MenuEntry("Credits", menuIdx++);
            creditsEntry.Font = Fonts.Impact36;
            creditsEntry.Position = new Vector2(770, 50.0f);
            creditsEntry.Selected += CreditsSelected;
            creditsEntry.SelectedTextColor = Color.SkyBlue;
            MenuEntries.Add(creditsEntry);

            quitEntry = new MenuEntry("Quit", menuIdx++);
            quitEntry.Font = Fonts.Impact36;
            quitEntry.Position = new Vector2(770, 50.0f);
            quitEntry.SelectedTextColor = Color.SkyBlue;
            quitEntry.Selected += ExitGame;
            MenuEntries.Add(quitEntry);
        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            dwLogoScreen.LoadContent(content);

            XButton = content.Load<Texture2D>("UI\\Buttons\\XButton");
            YButton = content.Load<Texture2D>("UI\\Buttons\\YButton");
            AButton = content.Load<Texture2D>("UI\\Buttons\\AButton");
            BButton = content.Load<Texture2D>("UI\\Buttons\\BButton");

            pressStartTexture = content.Load<Texture2D>("UI\\Menu\\pressStart");
            // Integer division, so an odd size rounds down, e.g. width 301 gives an origin x of
            // 150.
            pressStartOrigin = new Vector2(pressStartTexture.Width / 2, pressStartTexture.Height / 2);

            // Built once here and reused each time Settings is chosen.
            globalOptionsScreen = new GlobalOptionsScreen();
            pauseMenuScreen = new PauseMenuScreen();

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // Stacks the entries 60 pixels apart below y 220, starting one step down: indices
                // 0 to 3 land at y 280, 340, 400 and 460, at 200 pixels right of the truncated
                // screen center.
                MenuEntries[i].Position = new Vector2((int)GameProperties.ScreenCenterPoint.X + 200, 220 + (60 * (i + 1)));
            }
        }

        #endregion

        //
        // Event Handlers
        //
        public void NewGameSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            //create storage request to load the data into the game
            StorageManager.getInstance().CreateStorageRequest(StorageOperation.InitialLoadOrCreate);
        }

        /// <summary>
        /// Adds the same options instance every time; AddScreen skips the list add if it is already
        /// present but still reloads its content.
        /// </summary>
        public void OptionsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            ScreenManager.AddScreen(globalOptionsScreen);
        }

        public void CreditsSelected(object sender, MenuEntrySelectedEventArgs e)
        {
            // Takes the shared instance from the screen map, so credits state carries over between
            // visits.
            GameScreen creditsScreen = ScreenConstants.screenMap[Screens.Credits];
            ScreenManager.AddScreen(creditsScreen);
        }

        public void ExitGame(object sender, EventArgs e)
        {
            GalaxyGame.getInstance().ExitGame();
        }

        #region Handle Input
        public override void HandleInput()
        {
            if (GalaxyGame.getInstance().gameManager.gameState == GameState.PressStart)
            {
                // Steps through PlayerIndex One to Four, checking each pad in turn.
                for (PlayerIndex playerId = PlayerIndex.One; playerId <= PlayerIndex.Four; playerId++)
                {
                    // The Enter test does not depend on playerId, so a key press is handled with
                    // PlayerIndex.One on the first pass.
                    if (GamePad.GetState(playerId).Buttons.Start == ButtonState.Pressed || InputManager.IsKeyTriggered(Keys.Enter))
                    {
                        AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                        // The resulting tag is the key into the players dictionary checked below.
                        string username = playerId.ValidGamerTag();

                        //if there is no such player
                        if (!GalaxyGame.getInstance().players.ContainsKey(username))
                        {
                            ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.GamerRequiredOkScreen]);
                        }
                        //start game.
                        else
                        {
                            AudioManager.Play(AvatarGalaxyAudio.PressStart, AvatarGalaxyAudio.Menu);
                            
                            // After the state change the next HandleInput call goes to
                            // HandleMainMenuInput, and Update and Draw switch to the menu.
                            InputManager.setControllingPlayer(playerId);
                            GalaxyGame.getInstance().gameManager.gameState = GameState.MainMenu;

                            //make the player active
                            GalaxyGame.getInstance().controllingPlayer = GalaxyGame.getInstance().players[username];
                            GalaxyGame.getInstance().controllingPlayer.playerIndex = playerId;

                            GalaxyGame.getInstance().controllingPlayer.isRemote = false;
                            GalaxyGame.getInstance().controllingPlayer.PlayRandomIdle();
                            GalaxyGame.getInstance().controllingPlayer.CreateItems();
                            // Must be set before the camera call below, which targets this
                            // position plus the head offset.
                            GalaxyGame.getInstance().controllingPlayer.Position = new Vector3(30, 10, 30);
                            
                            //make everyone local
                            if (isFirstStart)
                            {
                                isFirstStart = false;
                                foreach (Player player in GalaxyGame.getInstance().players.Values)
                                {
                                    player.isRemote = false;
                                }
                            }


                            // Uses the same username that selected the player from the dictionary.
                            Laptop.setShellName(username);

                            
                            GalaxyGame.getInstance().LoadAvatarAndProfile(username);

                            
                            GalaxyGame.getInstance().gameManager.cameraManager.TransitionZoomFromOrbit(GalaxyGame.getInstance().controllingPlayer.Position+GalaxyGame.getInstance().controllingPlayer.HeadPositionOffset);
                            transitionFromStart = true;
                            // Stops checking the remaining pads, so only one player can take
                            // control in a frame.
                            break;
                        }


                        
                    }
                }
            }
            else if (GalaxyGame.getInstance().gameManager.gameState == GameState.MainMenu)
            {
                HandleMainMenuInput();
            }
        } 

        /// <summary>
        /// Up and Left both select the previous entry, Down and Right the next; with four entries,
        /// moving up from 0 gives 3 and moving down from 3 gives 0.
        /// </summary>
        public void HandleMainMenuInput()
        {
            // Move to the previous menu entry?
            if (InputManager.IsActionTriggered(InputManager.Action.CursorUp) || InputManager.IsActionTriggered(InputManager.Action.CursorLeft))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                selectedEntry--;

                if (selectedEntry < 0)
                    selectedEntry = MenuEntries.Count - 1;

                OnSelectMove(selectedEntry);
            }

            // Move to the next menu entry?
            if (InputManager.IsActionTriggered(InputManager.Action.CursorDown) || InputManager.IsActionTriggered(InputManager.Action.CursorRight))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
                selectedEntry++;

                if (selectedEntry >= MenuEntries.Count)
                    selectedEntry = 0;

                OnSelectMove(selectedEntry);
            }

            // Accept the selected menu entry?
            if (InputManager.IsActionTriggered(InputManager.Action.Ok))
            {
                AudioManager.Play(AvatarGalaxyAudio.MenuSelect, AvatarGalaxyAudio.Menu);
                // Hands the current index to the base class; the Selected handlers wired in the
                // constructor are what act on it.
                OnSelectEntry(selectedEntry);
            }

            // Y is ignored unless the game runs in trial mode.
            if (InputManager.IsGamePadYTriggered())
            {
                if (Guide.IsTrialMode)
                {
                    // Relies on controllingPlayer having been set in HandleInput, which has
                    // happened by the time the state is MainMenu.
                    PlayerIndex playerIndex = GalaxyGame.getInstance().controllingPlayer.playerIndex;

                    if (playerIndex.CanBuyGame())
                    {
                        Guide.ShowMarketplace(playerIndex);
                    }
                    else
                    {
                        // Shown instead of the marketplace when that pad's player cannot buy the
                        // game.
                        ScreenManager.AddScreen(ScreenConstants.screenMap[Screens.DemoNoRightsToBuy]);
                    }
                    
                }
            }
        }

       
        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the main menu screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Only the DWLogo and PressStart states have per-frame work here; MainMenu relies on
            // the base update below.
            if (GalaxyGame.getInstance().gameManager.gameState == GameState.DWLogo)
            {
                dwLogoScreen.Update(gameTime);
                if (dwLogoScreen.IsComplete())
                {
                    GalaxyGame.getInstance().gameManager.gameState = GameState.PressStart;
                }
            }
            else if (GalaxyGame.getInstance().gameManager.gameState == GameState.PressStart)
            {
                pressStartTween.Update(gameTime);
                pressStartColor.A = (byte)pressStartTween.Value;
                if (pressStartTween.IsComplete())
                {
                    pressStartTween.Reset();
                }
            }

            if (transitionFromStart)
            {
                if (!gameLogoScaleTween.IsComplete())
                {
                    gameLogoScaleTween.Update(gameTime);
                }
            }

           
            // Update each nested menu entry.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Draws the main menu screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // In any state other than the three handled here, this screen draws nothing.
            if (GalaxyGame.getInstance().gameManager.gameState == GameState.DWLogo)
            {
                dwLogoScreen.Draw(gameTime, ScreenManager.SpriteBatch);
            }
            else if (GalaxyGame.getInstance().gameManager.gameState == GameState.MainMenu || GalaxyGame.getInstance().gameManager.gameState == GameState.PressStart)
            {
                DrawMainMenu(gameTime);
            }
        }

        public void DrawMainMenu(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            // Drawn in its own batch with default settings before the menu or prompt, with the
            // tween value as scale.
            spriteBatch.Draw(ScreenManager.gameLogo, ScreenManager.logoPostion, null, Color.White, 0.0f, ScreenManager.logoOrigin, gameLogoScaleTween.Value, SpriteEffects.None, 1);
            spriteBatch.End();

            //draw press start or menu entries
            if (GalaxyGame.getInstance().gameManager.gameState == GameState.PressStart)
            {
                // NonPremultiplied blending makes the tween-driven alpha in pressStartColor, whose
                // RGB stays at 255, act as a straight fade on the texture.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied);
                spriteBatch.Draw(pressStartTexture,ScreenManager.pressStartPostion, null,pressStartColor, 0.0f, pressStartOrigin, 1, SpriteEffects.None,1);
                spriteBatch.End();
            }
            else
            {
                // Every entry's Draw writes into this shared batch, so it must be begun before the
                // loop and ended after the trial hint.
                spriteBatch.Begin();
                for (int i = 0; i < MenuEntries.Count; i++)
                {
                    MenuEntry menuEntry = MenuEntries[i];

                    // Requires IsActive as well, so no entry is highlighted while another screen
                    // has the input.
                    bool isSelected = IsActive && (i == selectedEntry);

                    menuEntry.Draw(this, isSelected, gameTime);
                }

                if (Guide.IsTrialMode)
                {
                    spriteBatch.Draw(YButton, Constants.yBtnDemoPosition, null, Color.White, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                    // The outline goes down first and the white text is drawn over it at the same
                    // position.
                    Fonts.DrawTextOutline(spriteBatch, Fonts.Impact18, "Get Full Version", Constants.demoTxtPosition, Color.Black, 1, 1.5f);
                    spriteBatch.DrawString(Fonts.Impact18, "Get Full Version", Constants.demoTxtPosition, Color.White, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 1);

                }

                spriteBatch.End();
            }
            
        }

        #endregion

    }
}
