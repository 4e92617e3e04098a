/*
 * Runs the whole game as one object that the rest of the code reaches through getInstance, so the
 * players dictionary, controllingPlayer, the pools and the managers are shared state. Initialize
 * sets up the camera, input, the screen manager and the sign-in and sign-out handlers. XNA then
 * calls LoadContent, which shows a splash, loads animations, audio and assets, and builds the
 * pools, menu and game manager. Update and Draw use those objects, so they assume LoadContent has
 * finished. Pause, UnPause, ResetToStartScreen and continueSelected each set gameManager.gameState
 * together with the screen manager's Enabled and Visible flags, keeping menu visibility in step
 * with the game state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using TechCraftEngine;
using TechCraftEngine.Cameras;
using com.dreamwagon.axe;
using Microsoft.Xna.Framework.Net;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using TechCraftEngine.WorldEngine;
using System.Xml.Serialization;

namespace AvatarGalaxy
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    class GalaxyGame : TechCraftGame
    {
        /// <summary>
        /// Turns on the debug drawing, and, if set before Initialize runs, the debug helper setup.
        /// </summary>
        public static bool DEBUG_MODE = false;

        /// <summary>
        /// Updated each frame only while onlinePlay is true and networkSession exists and is not
        /// disposed.
        /// </summary>
        public NetworkManager networkManager;
        /// <summary>
        /// Null whenever there is no session; endSession disposes it and sets it back to null.
        /// </summary>
        public NetworkSession networkSession;
        public ScreenManager screenManager;
        
        public GameManager gameManager;
        public ProjectileManager projectileManager;
        public ParticleSystemManager particleSystemManager;
        public MainMenuScreen mainMenuScreen;

        public BloomComponent bloom;

        public SpriteBatch spriteBatch = null;

        public bool saving = true;
        public SaveData progressData = new SaveData();
        public LevelSaveData levelSaveData = new LevelSaveData();

        /// <summary>
        /// Gates networkManager.Update in Update; endSession clears it.
        /// </summary>
        public bool onlinePlay = false;
        public MultiPlayerSettings multiPlayerSettings = new MultiPlayerSettings();
        /// <summary>
        /// Null until LoadContent creates it with 50 preallocated slots.
        /// </summary>
        public Pool<BlockBuildEvent> BlockBuildPool = null;

        public BlockManager blockManager = new BlockManager();
        /// <summary>
        /// Created in LoadContent with isRemote false; its gamer stays null until press start
        /// assigns it.
        /// </summary>
        public Player controllingPlayer = null;

        /// <summary>
        /// One pool per projectile kind, indexed by the byte value of ProjectileType and filled in
        /// LoadContent.
        /// </summary>
        public Pool<Projectile>[] ProjectilePool = new Pool<Projectile>[3];
        private static GalaxyGame instance = null;

        private AudioManager audioManager = null;
        public AvatarGalaxyAudio galaxyAudio = new AvatarGalaxyAudio();
        public MusicManager musicManager = null;

        /// <summary>
        /// Filled in LoadContent in this order: walk, run, jump, punch, faint, fly, swingHammer,
        /// throw, so each index is that clip's position in the list.
        /// </summary>
        public AvatarAnimationCore.CustomAvatarAnimationData[] animationData = new AvatarAnimationCore.CustomAvatarAnimationData[8];

        /// <summary>
        /// Keyed by gamertag: sign-in adds entries and sign-out removes them, and
        /// Projectile.CollisionCheck tests every value against projectiles.
        /// </summary>
        public Dictionary<String, Player> players = new Dictionary<String, Player>();

        public GalaxyGame()
        {
            // The back buffer matches Constants.SCREEN_RECT; XNA applies these preferred sizes
            // when the graphics device is created.
            Graphics.PreferredBackBufferWidth = Constants.SCREEN_RECT.Width;
            Graphics.PreferredBackBufferHeight = Constants.SCREEN_RECT.Height;
            Content.RootDirectory = "Content";

            // The bloom component is built here, but its content is loaded later in LoadContent.
            bloom = new BloomComponent(this);
            bloom.Settings = BloomSettings.PresetSettings[6];

            galaxyAudio.Init();
            // The GamerServicesComponent is what raises the SignedIn and SignedOut events and
            // serves gamer profiles.
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Creates a GalaxyGame on the first call and returns that same object on every later call.
        /// </summary>
        public static GalaxyGame getInstance()
        {
            if (instance == null)
            {
                instance = new GalaxyGame();
            }
            return instance;
        }

        /// <summary>
        /// Adds a Player for each newly signed-in gamertag. For a gamertag already in the
        /// dictionary, the existing entry is kept and the new Player is discarded.
        /// </summary>
        void SignedInGamerEvent(object sender, SignedInEventArgs e)
        {
            Player player = new Player();
            if (!players.ContainsKey(e.Gamer.Gamertag))
            {
                player.gamer = e.Gamer;
                players.Add(e.Gamer.Gamertag, player);
            }
        }

        /// <summary>
        /// Remove signed out players, and if it is the controlling player, return to the start screen
        /// </summary>
        void SignedOutGamerEvent(object sender, SignedOutEventArgs e)
        {
            // ContainsKey makes a sign-out for an unknown gamertag a no-op here.
            if (players.ContainsKey(e.Gamer.Gamertag))
            {
                players.Remove(e.Gamer.Gamertag);
            }
            // Before press start assigns the controlling player its gamer is still null, and a
            // sign-out then only removes the entry above.
            Gamer controllingPlayerGamer = controllingPlayer.gamer;
            if (controllingPlayerGamer != null && controllingPlayerGamer.Gamertag.Equals(e.Gamer.Gamertag))
            {
                if (mainMenuScreen != null)
                {
                    ResetToStartScreen();
                }
            }
        }

        /// <summary>
        /// Ends any session first, then rewinds the start screen: the menu transition flag, the
        /// logo tween, a visible screen manager, the PressStart state and the camera start
        /// position.
        /// </summary>
        public void ResetToStartScreen()
        {
            endSession();
            mainMenuScreen.transitionFromStart = false;
            mainMenuScreen.gameLogoScaleTween.Reset();
            screenManager.Enabled = true;
            screenManager.Visible = true;
            gameManager.gameState = GameState.PressStart;
            gameManager.cameraManager.ResetToStart();
        }

        /// <summary>
        /// Can be called with no session: it disposes only a live one and always leaves
        /// networkSession null and onlinePlay false.
        /// </summary>
        public void endSession()
        {
            if (networkSession != null)
            {
                networkSession.Dispose();
            }
            networkSession = null;
            onlinePlay = false;            
        }

        

        /// <summary>
        /// The indexer throws KeyNotFoundException if gamerTag is not in players. The avatar loads
        /// at once, while the profile arrives asynchronously in controllingPlayer.EndGetProfile,
        /// which gets the gamer as its state object.
        /// </summary>
        public void LoadAvatarAndProfile(string gamerTag)
        {
            Gamer gamer = players[gamerTag].gamer;
            controllingPlayer.LoadAvatar(gamer);
            gamer.BeginGetProfile(new AsyncCallback(controllingPlayer.EndGetProfile), gamer);
        }

        protected override void Initialize()
        {
            // DEBUG_MODE has to be set before this point for the debug helper to be initialized.
            if (DEBUG_MODE)
            {
                DebugHelper.Init();
            }
            base.Camera = new ArcBallCamera(this);

            InputManager.Initialize();
            Constants.Init();

            // Keeps the title-safe rectangle's left edge, width and height, but forces its top to
            // 50.
            GameProperties.TitleSafeRect = new Rectangle(GameProperties.TitleSafeRect.Left, 50, GameProperties.TitleSafeRect.Width, GameProperties.TitleSafeRect.Height);

            GameHelper.SetScreenCenterPoint(this.GraphicsDevice);
            
            screenManager = new ScreenManager(this);
            
            // The screen manager is added before base.Initialize, which initializes registered
            // components and then calls LoadContent.
            Components.Add(screenManager);

            // From here on, sign-in and sign-out events update players and can send the game back
            // to the start screen.
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamerEvent);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedOutGamerEvent);

            base.Initialize();
        }
                
        /// <summary>
        /// Draws the splash and presents it right away, so it stays on screen while the rest of the
        /// content loads.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Texture2D splashTexture = Content.Load<Texture2D>("UI/SplashScreen");
            spriteBatch.Begin();
            spriteBatch.Draw(splashTexture, new Vector2(0, 0), Color.White);
            spriteBatch.End();
            GraphicsDevice.Present();

            bloom.LoadContent();

            animationData[0] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/walk");
            animationData[1] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/run");
            animationData[2] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/Jump");
            animationData[3] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/Punch");
            animationData[4] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/Faint");
            animationData[5] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/Fly");
            animationData[6] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/swingHammer");
            animationData[7] = Content.Load<AvatarAnimationCore.CustomAvatarAnimationData>("Avatar/throw");

            // An AudioManager is constructed before the static Load calls, which load the enemy,
            // menu and player sound contexts.
            audioManager = new AudioManager(this);
            AudioManager.Load(AvatarGalaxyAudio.ContextEnemy);
            AudioManager.Load(AvatarGalaxyAudio.ContextMenu);
            AudioManager.Load(AvatarGalaxyAudio.ContextPlayer);
            musicManager = new MusicManager();
            musicManager.LoadContent(Content);

            // Each pool holds 100 preallocated projectiles of one kind and uses the factory to
            // create them.
            ProjectilePool[(byte)ProjectileType.FallingStarProjectile] = new Pool<Projectile>(new Projectile[100], Projectile.CreateFallingStar);
            ProjectilePool[(byte)ProjectileType.EyeFire] = new Pool<Projectile>(new Projectile[100], Projectile.CreateEyeFire);
            ProjectilePool[(byte)ProjectileType.DesertSkull] = new Pool<Projectile>(new Projectile[100], Projectile.CreateDesertSkull);
            // Block build events share one pool of 50 preallocated slots.
            BlockBuildPool = new Pool<BlockBuildEvent>(new BlockBuildEvent[50], BlockBuildEvent.CreateEvent);

            controllingPlayer = new Player();
            controllingPlayer.isRemote = false;

            AssetLibrary.LoadContent(Content);            
            Fonts.LoadContent(Content);

            mainMenuScreen = new MainMenuScreen();
            // The main menu is the first screen; ScreenConstants.Init runs after it is added.
            screenManager.AddScreen(mainMenuScreen);
            ScreenConstants.Init(screenManager);
           
            projectileManager = new ProjectileManager();
            particleSystemManager = new ParticleSystemManager();

            gameManager = new GameManager();
            // The camera manager is set up once here, and ResetToStartScreen later returns it to
            // its start position.
            gameManager.cameraManager.Init();

            musicManager.Play();
            // Forces a collection after loading so the garbage from loading is reclaimed before
            // play starts.
            GC.Collect();
        }

        protected override void UnloadContent()
        {
        }


        public bool isPaused()
        {
            return (gameManager.gameState == GameState.Paused);
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The session is pumped only while it exists and is not disposed; networkManager runs
            // only for online play.
            if (networkSession != null)
            {
                if (!networkSession.IsDisposed)
                {
                    networkSession.Update();
                    if (onlinePlay)
                    {
                        networkManager.Update(gameTime);
                    }
                }
            }

            InputManager.Update(gameTime);
            // Storage is stepped only while a save is in progress.
            if (StorageManager.getInstance().SavingState != SavingState.NotSaving)
            {
                StorageManager.getInstance().UpdateStorage();
            }
            

            galaxyAudio.Update(gameTime);
            musicManager.Update(gameTime);
            audioManager.Update(gameTime);

            // The game manager updates before the Start check below, so a pause toggled this frame
            // takes effect on the next frame.
            gameManager.Update(gameTime);

            // Start toggles pause only in the states listed after MainMenu in the GameState enum,
            // so the earlier states ignore it. Both branches reset the pause menu first, so it
            // opens at its initial state.
            if (InputManager.IsGamePadStartTriggered() && (int)getInstance().gameManager.gameState > (int)GameState.MainMenu)
            {
                if (getInstance().gameManager.gameState == GameState.Paused)
                {
                    mainMenuScreen.pauseMenuScreen.Reset();
                    UnPause();
                }
                else
                {
                    mainMenuScreen.pauseMenuScreen.Reset();
                    Pause();                    
                }
            }
            
            base.Update(gameTime);            
        }

        /// <summary>
        /// Pause runs first, so SetMenuOptions and the pushed pause screen are in place before the
        /// relic view is chosen. The relic index, the delay and the Relics state then switch the
        /// pause menu to that view.
        /// </summary>
        public void ShowRelicScreen(int relic)
        {            
            Pause();
            mainMenuScreen.pauseMenuScreen.relicScreen.selectedRelic = relic;
            mainMenuScreen.pauseMenuScreen.relicScreen.SetDelay();
            mainMenuScreen.pauseMenuScreen.pauseMenuState = PauseMenuState.Relics;
        }

        /// <summary>
        /// Sets Paused, makes the screen manager update and draw again, refreshes the menu options
        /// and pushes the pause screen.
        /// </summary>
        public void Pause()
        {            
            getInstance().gameManager.gameState = GameState.Paused;            
            screenManager.Enabled = true;
            screenManager.Visible = true;
            mainMenuScreen.pauseMenuScreen.SetMenuOptions();
            screenManager.AddScreen(mainMenuScreen.pauseMenuScreen);            
        }

        /// <summary>
        /// Reverses Pause: GamePlay state, the screen manager hidden and disabled, and the pause
        /// screen removed.
        /// </summary>
        public void UnPause()
        {            
            getInstance().gameManager.gameState = GameState.GamePlay;
            screenManager.Enabled = false;
            screenManager.Visible = false;
            screenManager.RemoveScreen(mainMenuScreen.pauseMenuScreen);
        }


        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // The game manager draws the world before base.Draw draws components such as the
            // screen manager on top.
            gameManager.Draw(gameTime);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Menu handler that plays the menu-move sound, hides the menu layer, removes the chosen
        /// screen, resumes GamePlay and switches the music to the Home song.
        /// </summary>
        public void continueSelected(GameScreen screen, MenuEntrySelectedEventArgs e)
        {
            AudioManager.Play(AvatarGalaxyAudio.MenuMove, AvatarGalaxyAudio.Menu);
            screenManager.Visible = false;
            screenManager.Enabled = false;
            screenManager.RemoveScreen(screen);            
            gameManager.gameState = GameState.GamePlay;
            musicManager.ChangeMusic(SongType.Home);
        }


        #region Save State
        /// <summary>
        /// Sets initial progress data and deals with loadout relics
        /// </summary>
        /// <param name="progressData"></param>
        public void SetProgressData(SaveData progressData)
        {
            // Relics marked as acquired are deactivated in the world so they cannot be picked up
            // again. Heart and wings also give the controlling player their ability. Relics not
            // acquired keep their current isActive value.
            this.progressData = progressData;
            if (progressData.acquiredHammer)
                gameManager.relicManager.hammer.isActive = false;
            if (progressData.acquiredHeart)
            {
                getInstance().controllingPlayer.SetHasHeart();                
                gameManager.relicManager.heart.isActive = false;
            }
            if (progressData.acquiredIceOrb)
                gameManager.relicManager.iceOrb.isActive = false;
            if (progressData.acquiredWings)
            {
                getInstance().controllingPlayer.SetHasWings();
                gameManager.relicManager.wings.isActive = false;
            }
            if (progressData.acquiredFireOrb)
                gameManager.relicManager.fireOrb.isActive = false;
            if (progressData.acquiredTablet)
                gameManager.relicManager.tablet.isActive = false;
        }

        public void SetLevelBlockData(LevelSaveData levelData)
        {
            // Replays the saved blocks into each of the four planets' worlds; a planet with an
            // empty list gets nothing added.
            levelSaveData = levelData;
            addBlocksForWorld(levelData.homeBlocks, AssetLibrary.homePlanet);
            addBlocksForWorld(levelData.cronusBlocks, AssetLibrary.cronusPlanet);
            addBlocksForWorld(levelData.nuskuBlocks, AssetLibrary.nuskuPlanet);
            addBlocksForWorld(levelData.antumBlocks, AssetLibrary.antumPlanet);
        }

        public void addBlocksForWorld(List<BlockSavable> blocks, Planet planet)
        {            
            for (int i = 0; i < blocks.Count; i++)
            {
                // The float positions are cast to int, which truncates toward zero: (3.7, 10.2,
                // -1.5) becomes (3, 10, -1). The block type is narrowed through byte before being
                // cast to BlockType.
                planet.world.AddBlock((int)blocks[i].Position.X, (int)blocks[i].Position.Y, (int)blocks[i].Position.Z, (BlockType)(byte)blocks[i].BlockTypeSimple);
            }
            
        }

#region UI data
        /// <summary>
        /// Whether the player has either fire or ice orb, returns true if both are retrieved
        /// </summary>
        /// <returns></returns>
        public bool FoundEitherOrb()
        {
            return progressData.acquiredIceOrb || progressData.acquiredFireOrb;
        }

        /// <summary>
        /// True if the player has found all six relics
        /// </summary>
        /// <returns></returns> 
        public bool AllRelicsFound()
        {
            return progressData.acquiredHammer
                && progressData.acquiredWings
                && progressData.acquiredHeart        
                && progressData.acquiredIceOrb
                && progressData.acquiredFireOrb
                && progressData.acquiredTablet;
        }
#endregion
#endregion

        public void ExitGame()
        {
            // Every thread in Threads is aborted before Exit is called.
            foreach (System.Threading.Thread thread in this.Threads)
            {
                thread.Abort();//IMPORTANT! It could cause crashes when screen tries to stop music
            } 
            Exit();
        }
    }
}
