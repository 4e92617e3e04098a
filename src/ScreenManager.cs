#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using com.obmefen.axe;
#endregion

namespace AvatarGalaxy
{
    /// <summary>
    /// The screen manager is a component which manages one or more GameScreen
    /// instances. It maintains a stack of screens, calls their Update and Draw
    /// methods at the appropriate times, and automatically routes input to the
    /// topmost active screen.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields

        /// <summary>
        /// Game logo
        /// </summary>
        public static Texture2D gameLogo;
        public static Vector2 logoOrigin;
        public static Vector2 pressStartPostion = new Vector2(GameProperties.ScreenCenterPoint.X, 460);
        public static Vector2 logoPostion = new Vector2(GameProperties.ScreenCenterPoint.X, 180);

        /// <summary>
        /// ScreenBG
        /// </summary>
        public static Texture2D screenBG;
        public static Vector2 screenBGOrigin;
        public static Vector2 screenBGPosition= new Vector2(GameProperties.ScreenCenterPoint.X, 440);

        SpriteBatch spriteBatch;

        /// <summary>
        /// Index 0 is the bottom of the stack and the last element the top: Update walks the list
        /// from the end, Draw from the start.
        /// </summary>
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        bool isInitialized;

        bool traceEnabled;

        #endregion

        #region Properties


        /// <summary>
        /// Gets the SpriteBatch object used for drawing.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get
            {
                return spriteBatch; 
            }
        }

    #endregion


        /// <summary>
        /// If true, the manager prints out a list of all the screens
        /// each time it is updated. This can be useful for making sure
        /// everything is being added and removed at the right times.
        /// </summary>
        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }
        #region Initialization


        /// <summary>
        /// Constructs a new screen manager component.
        /// </summary>
        public ScreenManager(Game game)
            : base(game)
        {
        }


        /// <summary>
        /// Initializes the screen manager component.
        /// </summary>
        public override void Initialize()
        {
            // DrawableGameComponent.Initialize calls LoadContent, so screens added before this
            // point load there. isInitialized is set only afterwards so those screens do not load
            // a second time.
            base.Initialize();

            isInitialized = true;
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);

            gameLogo= content.Load<Texture2D>("UI\\Menu\\AvatarGalaxyLogo");
            // The origin is the centre of the texture. Integer division applies, so a 301-pixel
            // width gives 150.
            logoOrigin = new Vector2(gameLogo.Width / 2, gameLogo.Height / 2);

            screenBG = content.Load<Texture2D>("UI\\Menu\\screenBG");
            screenBGOrigin = new Vector2(screenBG.Width / 2, screenBG.Height / 2);

            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }


        /// <summary>
        /// Unload graphics content for the game.
        /// </summary>
        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Allows each screen to run logic.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);


            // While the game window is inactive every screen is told another has focus, so none
            // handles input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);
                

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Only transitioning or active screens take input or cover the screens below.
                // Hidden screens are still updated.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {

                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput();

                        // Only the topmost such screen handles input each frame.
                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            } 

            // Print debug trace?
            if (traceEnabled)
                TraceScreens();
        }


        /// <summary>
        /// Prints a list of all the screens, for debugging.
        /// </summary>
        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);
        }


        public override void Draw(GameTime gameTime)
        {
            bool drawLogo = true;

            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
                // Screens draw bottom to top, so the flag ends up as the topmost visible screen's
                // DrawGameLogo. With no visible screens the logo is still drawn.
                drawLogo = screen.DrawGameLogo;
            }

            // The logo gets its own batch after every screen has drawn, so it sits on top of them
            // at a fixed 0.6 scale.
            spriteBatch.Begin();
            if (drawLogo)
            {
                spriteBatch.Draw(gameLogo, logoPostion, null, Color.White, 0.0f, logoOrigin, 0.6f, SpriteEffects.None, 1);
            }
            spriteBatch.End();
        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// </summary>
        public void AddScreen(GameScreen screen)
        {
            // IsExiting is cleared so an instance that exited before, such as one taken from a
            // shared map, can be shown again.
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            // Adding a screen that is already on the stack reloads its content once initialized,
            // but never lists it twice.
            if (!screens.Contains(screen))
                screens.Add(screen);
        }

        /// <summary>
        /// Prepares a screen the same way as AddScreen but leaves it off the stack.
        /// </summary>
        public void InitializeScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }
        }


        /// <summary>
        /// Adds a new screen to the screen manager.
        /// Must be called from the main thread
        /// </summary>
        public void AddScreenImmediate(GameScreen screen)
        {
            // Skips the set-up that AddScreen does and the duplicate check, so the screen should
            // already be prepared, for example through InitializeScreen.
            screens.Add(screen);
        }

        /// <summary>
        /// Removes a screen from the screen manager. You should normally
        /// use GameScreen.ExitScreen instead of calling this directly, so
        /// the screen can gradually transition off rather than just being
        /// instantly removed.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            // The screen also leaves this frame's pending list, so a screen removed while another
            // updates is not updated after removal.
            screensToUpdate.Remove(screen);
        }


        /// <summary>
        /// Expensive, prefer foreach over screenmanager transition to use/alter
        /// the screens list if possible
        /// </summary>
        public void RemoveAllScreens()
        {
            // Screens cleared here get no UnloadContent call.
            screens.Clear();
            screensToUpdate.Clear();
        }


        /// <summary>
        /// Expensive, prefer foreach over screenmanager transition to use/alter
        /// the screens list if possible
        /// </summary>
        public GameScreen[] GetScreens()
        {
            // This is a copy, so callers cannot change the stack through it.
            return screens.ToArray();
        }
        #endregion

    }
}
