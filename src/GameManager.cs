/*
 * Runs one frame of play on the current planet. Update advances the transition, relic and camera
 * managers, then the shared particle, projectile and block systems, then every player, then the
 * local player's input and health, and finally the planet. Draw uses the same current camera in a
 * fixed order: planet, players, relics, builder, particles, projectiles, HUD, debug text,
 * notifications, then the transition overlay, all inside a bloom begin/draw pair. Remote players
 * are simulated and drawn only while they are on the local player's planet type. The fading flag
 * lives across frames so that a faint starts only one planet transition until its animation
 * completes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public class GameManager
    {
        //the planet the player is currently on
        public Planet currentPlanet = AssetLibrary.homePlanet;

        //queues up notifications that should be displayed
        public NotifyQueue notifications = new NotifyQueue();

        /// <summary>
        /// Starts at the logo state. Local input, notifications and FragCheck run only once this
        /// becomes GamePlay.
        /// </summary>
        public GameState gameState = GameState.DWLogo;
        
        public CameraManager cameraManager = new CameraManager();
        public TransitionManager transitionManager = new TransitionManager();
        public RelicManager relicManager = new RelicManager();

        /// <summary>
        /// The unit is milliseconds because Update adds ElapsedGameTime.Milliseconds to the
        /// counter. At 16 ms frames, 18 frames give 288, which is not above 300, so input resumes
        /// on the 19th counted frame (304).
        /// </summary>
        public float INPUT_DELAY_TIME = 300;            //delay after new game state before input is registered
        public float inputDelayCounter = 0;

        /// <summary>
        /// updatePlayer and drawPlayer are scratch flags that are recomputed for each player every
        /// frame. Only fading carries meaning from one frame to the next.
        /// </summary>
        bool updatePlayer = true;
        bool drawPlayer = true;
        bool fading = false;


        /// <summary>
        /// Zeroing the counter blocks UpdateInput and UpdateBuilder again until INPUT_DELAY_TIME
        /// has passed. The counter advances only on frames that pass the gameplay, dialog and Guide
        /// check.
        /// </summary>
        public void ResetInputDelay()
        {
            inputDelayCounter = 0;
        }

        public void Update(GameTime gameTime)
        {
            transitionManager.Update(gameTime);
            relicManager.Update(gameTime);
            cameraManager.Update(gameTime);

            // The camera is fetched after cameraManager.Update, so every system this frame uses
            // its updated View and Projection.
            BaseCamera tempCam = cameraManager.getCurrentCamera();
            GalaxyGame.getInstance().particleSystemManager.Update(gameTime, tempCam.View, tempCam.Projection, currentPlanet.world);
            GalaxyGame.getInstance().projectileManager.Update(gameTime, tempCam.View, tempCam.Projection, currentPlanet.world);
            GalaxyGame.getInstance().blockManager.Update(gameTime, currentPlanet.world);

            bool runAnim;
            foreach (Player player in GalaxyGame.getInstance().players.Values)
            {
                //update other players
                player.Hit = false;
                runAnim = player.currentAnimationType == PlayerAnimationType.Run;
                player.UpdateCurrentAnimation(runAnim, gameTime);

                if (!runAnim)
                {
                    // A non-run animation that has played to its full length is replaced by a
                    // random idle.
                    if (player.getCurrentAnimation().CurrentPosition == player.getCurrentAnimation().Length)
                    {
                        player.PlayRandomIdle();
                    }
                }
                player.UpdatePortalFuzz(gameTime);

                //only update remote players if the local player is updating the planet simulations
                updatePlayer = true;
                // A remote player on another planet type skips Update but still receives
                // UpdateRemote every frame.
                if (player.isRemote)
                {
                    updatePlayer = currentPlanet.planetType == player.remotePlayersPlanet;
                }
                if (updatePlayer)
                {
                    player.Update(gameTime);
                }
                if (player.isRemote)
                {
                    player.UpdateRemote(gameTime);
                }
            }

            //update the local player
            Player localPlayer = GalaxyGame.getInstance().controllingPlayer;
            // Position is updated every frame whatever the game state or dialog. Only input,
            // notifications and the frag check are gated below.
            localPlayer.UpdatePosition(gameTime, currentPlanet.world);
            //only update the local player if it's the game play screen
            if (gameState == GameState.GamePlay && !localPlayer.inDialog && !Guide.IsVisible)
            {
                notifications.Update(gameTime);
                inputDelayCounter += gameTime.ElapsedGameTime.Milliseconds;

                if (inputDelayCounter > INPUT_DELAY_TIME)
                {
                    GalaxyGame.getInstance().controllingPlayer.UpdateInput(gameTime, cameraManager.getCurrentCamera());
                    GalaxyGame.getInstance().controllingPlayer.UpdateBuilder();
                }
                // Health is checked only under the gameplay condition, so a dialog or the visible
                // Guide pauses the frag sequence.
                FragCheck();
            }

            //should update anything in the current planet
            currentPlanet.Update(gameTime);
        }


        public void Draw(GameTime gameTime)
        {
            //start the bloom 
            GalaxyGame.getInstance().bloom.BeginDraw();           

            BaseCamera tempCam = cameraManager.getCurrentCamera();
            // Copies the frame's camera into the game-wide Camera so other code reading it sees
            // the same matrices.
            GalaxyGame.getInstance().Camera.View = tempCam.View;
            GalaxyGame.getInstance().Camera.Projection = tempCam.Projection;
            GalaxyGame.getInstance().Camera.SetPosition = tempCam.Position;

            currentPlanet.Draw(gameTime, tempCam.View, tempCam.Projection, tempCam.Position, tempCam.Direction);

            foreach (Player player in GalaxyGame.getInstance().players.Values)
            {

                drawPlayer = true;
                if (player.isRemote)
                {
                    drawPlayer = currentPlanet.planetType == player.remotePlayersPlanet;
                    // The portal tween is reset whenever the recorded last planet differs from the
                    // local planet. A remote player who is away resets every frame. On arrival the
                    // first frame still resets, then last equals current and resets stop.
                    if (player.remotePlayersLastPlanet != currentPlanet.planetType)
                    {
                        player.portalTween.Reset();
                    }
                    player.remotePlayersLastPlanet = player.remotePlayersPlanet;
                }
                if (drawPlayer)
                {
                    // Rotating by yaw before translating turns the avatar in place around its own
                    // origin.
                    player.world = Matrix.CreateRotationY(player.AvatarYaw) * Matrix.CreateTranslation(player.Position);
                    // A player without an avatar renderer is skipped entirely, including its
                    // items.
                    if (player.avatarRenderer != null)
                    {
                        player.avatarRenderer.World = player.world;
                        player.avatarRenderer.View = tempCam.View;
                        player.avatarRenderer.Projection = tempCam.Projection;
                        player.avatarRenderer.Draw(player.getCurrentAnimation());
                        // Called after the avatar is drawn and before DrawItems.
                        player.BonesToWorldSpace();
                        player.DrawItems(gameTime, tempCam.View, tempCam.Projection);
                    }
                }
            }

            relicManager.Draw(gameTime, tempCam.View, tempCam.Projection);

            GalaxyGame.getInstance().controllingPlayer.DrawBuilder(gameTime, tempCam.View, tempCam.Projection);
            GalaxyGame.getInstance().particleSystemManager.Draw(gameTime, tempCam.View, tempCam.Projection);
            GalaxyGame.getInstance().projectileManager.Draw(gameTime, tempCam.View, tempCam.Projection);

            //draw player particle systems and HUD
            GalaxyGame.getInstance().controllingPlayer.DrawHud(gameTime, tempCam.View, tempCam.Projection);
            var spriteBatch = GalaxyGame.getInstance().screenManager.SpriteBatch;
            // The debug text uses default batch settings, while notifications get their own
            // Immediate, NonPremultiplied batch.
            spriteBatch.Begin();
            if (GalaxyGame.DEBUG_MODE)
            {
            
                DebugHelper.DrawDebugInfo(GalaxyGame.getInstance().players, spriteBatch);
            }
            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            notifications.Draw(gameTime, spriteBatch);
            spriteBatch.End();

            // The transition overlay is drawn after all scene and HUD drawing, then bloom.Draw
            // finishes the frame.
            transitionManager.Draw(gameTime);
            //end the bloom
            GalaxyGame.getInstance().bloom.Draw(gameTime);
        }

        public void setTransitionState()
        {

        }


        /// <summary>
        /// Health of zero or less, or above MAX_HEALTH, counts as fragged. On the first such frame
        /// it restarts and plays Faint, posts a notification, and queues a network message when
        /// online. Once Faint's time passes fadeStart, one transition to the current planet type
        /// starts. When Faint completes, health returns to MAX_HEALTH, so the check stops matching
        /// on the next frame.
        /// </summary>
        public void FragCheck()
        {

            Player player = GalaxyGame.getInstance().controllingPlayer;
            if (player.Health <= 0 || player.Health > Player.MAX_HEALTH)
            {

                // Only horizontal velocity is cleared each frame of the faint; Y is left
                // unchanged.
                player.Velocity.X = 0;
                player.Velocity.Z = 0;
                if (!player.fragged)
                {
                    player.fragged = true;
                    player.uninteruptableAnimations[(int)PlayerAnimationType.Faint].Reset();
                    notifications.AddNotification(NotifyType.FRAG, player.gamer.Gamertag);
                    player.PlayAnimation(PlayerAnimationType.Faint);
                    if (GalaxyGame.getInstance().onlinePlay)
                    {
                        GalaxyGame.getInstance().networkManager.messages.Add((byte)NetworkMessageTypes.Fragged);
                    }

                }

                // fading guarantees the transition is requested only once per faint, and it is
                // cleared when Faint completes.
                if (!fading && player.uninteruptableAnimations[(int)PlayerAnimationType.Faint].Time > Player.fadeStart)
                {
                    fading = true;
                    transitionManager.TransitionToPlanet(currentPlanet.planetType);
                }


                if (player.uninteruptableAnimations[(int)PlayerAnimationType.Faint].IsComplete())
                {
                    fading = false;
                    player.Health = Player.MAX_HEALTH;
                    player.ResetTweens();
                }

            }
        }
    }
}
