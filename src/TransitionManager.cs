/*
 * Fades the screen to white and back to hide a change of planet. TransitionToPlanet records the
 * target and restarts the white overlay's alpha tween. Update runs that tween and counts frame
 * milliseconds until the 1600 ms swap point, where Transition puts the player on the new planet's
 * start and changes the music. Draw paints the overlay only while the tween is running. SaveData
 * holds a score and item flags, all starting at zero or false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace AvatarGalaxy
{
    public class TransitionManager
    {
        public const float TRANSITION_TIME = 3200f;     //Time in ms of the animation
        public const float TRANSITION_CHANGE_TIME = 1600f;  //Time in ms when the screen colors around and we change the game scene

        private float transitionCounter = 0;
        /// <summary>
        /// PingPong drives the alpha from 0 up to 255 over the first half of the tween and back to
        /// 0 over the second, so the white is fully opaque halfway through.
        /// </summary>
        public com.obmefen.axe.Tween transitionWhiteTween = new com.obmefen.axe.Tween(0.0f, 255.0f, 3.2f, new com.obmefen.axe.Function(new com.obmefen.axe.Function.MethodDelegate(com.obmefen.axe.Function.PingPong)));
        public Color transitionColor = new Color(255, 255, 255, 255);
        public bool pendingTransition = false;

        PlanetType targetPlanet = PlanetType.HomeWorld;

        public TransitionManager()
        {
            // Starts complete, so Draw paints nothing and Update leaves the alpha alone until the
            // first TransitionToPlanet.
            transitionWhiteTween.MakeComplete();
        }

        public void TransitionToPlanet(PlanetType planet)
        {
            pendingTransition = true;
            targetPlanet = planet;
            // A second call before the swap changes the target and restarts the fade, but
            // transitionCounter keeps counting from the first call, because only Transition resets
            // it.
            transitionWhiteTween.Reset();
        }

        public void Update(GameTime gameTime)
        {
            if (!transitionWhiteTween.IsComplete())
            {
                transitionWhiteTween.Update(gameTime);
                transitionColor.A = (byte)transitionWhiteTween.Value;
            }
            if (pendingTransition)
            {
                // Adds the Milliseconds component of the frame time. At 60 frames a second each
                // frame adds 16, so the swap comes on the 101st frame: 1616 > 1600, while 1600
                // alone does not pass.
                transitionCounter += gameTime.ElapsedGameTime.Milliseconds;
                if (transitionCounter > TRANSITION_CHANGE_TIME)
                {
                    Transition();
                }
            }
        }

        public void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = GalaxyGame.getInstance().screenManager.SpriteBatch;
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            if (!transitionWhiteTween.IsComplete())
            {
                // Draws AssetLibrary.Square scaled 256 times in transitionColor; NonPremultiplied
                // blending lets the tweened alpha set how strongly the white covers the scene.
                spriteBatch.Draw(AssetLibrary.Square, Vector2.Zero, null, transitionColor, 0.0f, Vector2.Zero, 256, SpriteEffects.None, 0);
            }

            spriteBatch.End();
        }

        void Transition()
        {
            transitionCounter = 0;
            //Swap the new world...
            pendingTransition = false;

            // Projectiles are cleared only when the planet changes; a transition to the current
            // planet keeps them.
            if (targetPlanet != GalaxyGame.getInstance().gameManager.currentPlanet.planetType)
            {
                GalaxyGame.getInstance().projectileManager.Clear();
            }
            
            if (targetPlanet == PlanetType.HomeWorld)
            {
                GalaxyGame.getInstance().gameManager.currentPlanet = AssetLibrary.homePlanet;
                GalaxyGame.getInstance().controllingPlayer.Position = AssetLibrary.homePlanet.getStartPostion();

                // Returning home with every relic found plays the game-over music instead of the
                // home theme.
                if (GalaxyGame.getInstance().AllRelicsFound())
                {
                    GalaxyGame.getInstance().musicManager.ChangeMusic(SongType.GameOver);
                }
                else
                {
                    GalaxyGame.getInstance().musicManager.ChangeMusic(SongType.Home);
                }
            }
            else if (targetPlanet == PlanetType.Cronus)
            {
                GalaxyGame.getInstance().gameManager.currentPlanet = AssetLibrary.cronusPlanet;
                GalaxyGame.getInstance().controllingPlayer.Position = AssetLibrary.cronusPlanet.getStartPostion();
                GalaxyGame.getInstance().musicManager.ChangeMusic(SongType.Cronus);
            }
            else if (targetPlanet == PlanetType.Nusku)
            {
                GalaxyGame.getInstance().gameManager.currentPlanet = AssetLibrary.nuskuPlanet;
                GalaxyGame.getInstance().controllingPlayer.Position = AssetLibrary.nuskuPlanet.getStartPostion();
                GalaxyGame.getInstance().musicManager.ChangeMusic(SongType.Nusku);
            }
            else if (targetPlanet == PlanetType.Antum)
            {
                GalaxyGame.getInstance().gameManager.currentPlanet = AssetLibrary.antumPlanet;
                GalaxyGame.getInstance().controllingPlayer.Position = AssetLibrary.antumPlanet.getStartPostion();
                GalaxyGame.getInstance().musicManager.ChangeMusic(SongType.Antum);
            }
            // Runs for every target, even one that matches none of the branches above.
            GalaxyGame.getInstance().controllingPlayer.dialogAvailable = false;
        }
    }

    public class SaveData
    {
        public int Score = 0;
        public bool acquiredHeart = false;
        public bool acquiredHammer = false;
        public bool acquiredWings = false;
        public bool acquiredFireOrb = false;
        public bool acquiredIceOrb = false;
        public bool acquiredTablet = false;
        public bool foundLaptop = false;
    }
}
