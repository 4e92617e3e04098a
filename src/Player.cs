/*
 * Holds one avatar character's state, either the local player or a remote one, and drives it frame
 * by frame. For the local player, UpdateInput turns gamepad input into velocity, facing, equipped
 * item and animation. UpdatePosition then applies jumping, gravity, ground snapping and sliding
 * movement against the block world, and Update advances the blocking tweens, moves the collision
 * box and fires thrown orbs. A remote player goes through UpdateRemote instead, which eases
 * Position toward NetworkTargetPosition. Any unfinished tween in uninteruptableAnimations blocks
 * input, and MAX_HEALTH is static, so it is shared by every Player.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using TechCraftEngine.WorldEngine;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    /// <summary>
    /// A player class that includes, avatar, projectiles, camera, logic, etc
    /// </summary>
    public class Player
    {

        /// <summary>
        /// Player Constants
        /// </summary>
        public const float forwardSpeed = 0.09090909f;
        /// <summary>
        /// Equals 0.2, but UpdateInput uses it as the minimum left-thumbstick length for movement,
        /// not as a speed.
        /// </summary>
        public const float flyForwardSpeed = 0.6f / 3.0f;
        /// <summary>
        /// Cap set by SetHasHeart; DrawHud draws one heart per 10 health, so 40 gives four heart
        /// icons.
        /// </summary>
        public const byte MAX_HEALTH_W_HEART = 40;
        /// <summary>
        /// Length of the jump's rise in milliseconds once SetHasWings replaces the default jumpTime
        /// of 540.
        /// </summary>
        public const float JUMP_TIME_WINGS = 800f;
        /// <summary>
        /// Static, so raising it through SetHasHeart changes the cap for every Player, including
        /// ones built later whose Health initializer reads it.
        /// </summary>
        public static byte MAX_HEALTH = 20;
        /// <summary>
        /// Added to Position to place the portal aura particles at mid-body height.
        /// </summary>
        public static Vector3 MidPositionOffset = new Vector3(0f, 0.64f, 0f);
        public static Vector3 CollisionOffset = new Vector3(0.25f, 0.2f, 0.25f);
        /// <summary>
        /// Duration of fragTween, which is also the Faint entry, so it blocks input for this long
        /// once started.
        /// </summary>
        public static float fragTimeSeconds = 4.2f;
        public static float fadeStart = 0.5f;


        public BasicEffect basicEffect;
        public PlayerIndex playerIndex;

        /// <summary>
        /// Random jitter offset, redrawn each frame by UpdatePortalFuzz while portalTween runs.
        /// </summary>
        public Vector3 portalRandom = new Vector3(0f,0f,0f);
        /// <summary>
        /// Runs for 0.3; UpdatePortalFuzz emits aura particles only while it is unfinished, so
        /// resetting it starts a short burst.
        /// </summary>
        public Tween portalTween = new Tween(0f, 1f, 0.3f);
        /// <summary>
        /// While true, UpdatePosition zeroes horizontal velocity and forces the Idle2 animation.
        /// </summary>
        public bool inDialog = false;
        /// <summary>
        /// While true, pressing A does not start a jump.
        /// </summary>
        public bool dialogAvailable = false;
        // Keep track of the current gamepad states.
        protected GamePadState currentGamePadState;
        /// <summary>
        /// Previous frame's pad state, kept so shoulder presses are acted on only on the frame they
        /// go down.
        /// </summary>
        protected GamePadState lastGamePadState;

        private StringBuilder fragScoreBuilder = new StringBuilder(64, 64);
        private StringBuilder destructScoreBuilder = new StringBuilder(64, 64);

        public Builder builder;

        /// <summary>
        /// Player Champion Properties
        /// </summary>
        public Gamer gamer;
        public GamerProfile profile;
        public Texture2D profileImage;

        public Matrix world;
        public List<Matrix> bonesWorldSpace;

        /// <summary>
        /// Box offsets relative to Position; Update adds Position to each side every frame to
        /// produce collisionBox.
        /// </summary>
        public Bound3f collisionBoxRef = new Bound3f(-0.5f, 1.5f, 0.5f, 0f, -0.5f, 0.5f);
        public Bound3f collisionBox = new Bound3f();

        /// <summary>
        /// Each accepted hit removes 10, so a full 20 lasts two hits and a full 40 lasts four.
        /// </summary>
        public byte Health = Player.MAX_HEALTH;
        public HammerItem hammerItem;
        public IceOrbItem iceOrbItem;
        public FireBallItem fireBallItem;
        private Tween warningColorTween = new Tween(32f, 255f, 0.3f, new Function(Function.PingPong));
        private Color orange = Color.Orange;
        private Color black = Color.Black;

        /// <summary>
        /// Animation Channels
        /// </summary>
        public Dictionary<int, Tween> uninteruptableAnimations = new Dictionary<int, Tween>();

        /// <summary>
        /// The array of animation clips that are set up for this character.
        /// </summary>
        protected IAvatarAnimation[] animations;
        /// <summary>
        /// Runs for throwTriggerTime; each time it completes, Update rewinds the Fly and Run clips
        /// to zero and restarts it.
        /// </summary>
        private Tween flyRunAnimationTween;

        public AvatarRenderer avatarRenderer;
        public AvatarDescription avatarDescription;

        public int index = 0;

        public bool isBot = false;
        public bool isRemote = true;
        public PlanetType remotePlayersPlanet = PlanetType.HomeWorld;
        public PlanetType remotePlayersLastPlanet = PlanetType.HomeWorld;
        /// <summary>
        /// Read by UpdateRemote to start interpolation and to snap Y to the network value, then
        /// cleared at the end of that call.
        /// </summary>
        public bool packetThisFrame = false;
        /// <summary>
        /// False from the jump press until jumpCounter passes jumpTime; while false, UpdatePosition
        /// keeps feeding upward velocity.
        /// </summary>
        public bool jumpUpComplete = true;
        /// <summary>
        /// Set on jump and cleared on landing; it stops a second jump and keeps the Jump animation
        /// while running.
        /// </summary>
        public bool isJumping = false;
        /// <summary>
        /// Milliseconds after the press before upward velocity starts, so the crouch part of the
        /// clip plays first.
        /// </summary>
        public float jumpDelay = 80f;
        /// <summary>
        /// Milliseconds after the press at which the upward push stops and jumpUpComplete is set.
        /// </summary>
        public float jumpTime = 540.0f;
        public float jumpCounter = 0;
        /// <summary>
        /// Clip position in milliseconds after which UpdateCurrentAnimation stops advancing the
        /// Jump clip while still airborne.
        /// </summary>
        public float jumpEndTime = 920f;
        public PlayerAnimationType currentAnimationType = PlayerAnimationType.Idle1;
        public PlayerEquipState currentEquipState = PlayerEquipState.None;
        private Vector3 smokeTrailVelocity = new Vector3(0f, -0.01f, 0f);
        private Vector3 smokeLeftEngineOffset = new Vector3(-0.3f, 0.25f, -0.2f);
        private Vector3 smokeRightEngineOffset = new Vector3(0.3f, 0.25f, -0.2f);
        private Rectangle jetpackBarSourceRect = new Rectangle(0, 0, 240, 16); 

        private Random random = new Random();

        /// <summary>
        /// Facing angle in radians; Velocity X and Z are derived from it in UpdateInput.
        /// </summary>
        public float AvatarYaw = 0f;

        /// <summary>
        /// Probe point 1.84 above Position, used for ceiling tests and the fall-out threshold.
        /// </summary>
        public Vector3 HeadPositionOffset = new Vector3(0f, 1.84f, 0f);
        public Vector3 HeadPosition = new Vector3(0, 0, 0);

        /// <summary>
        /// Probe point 0.1 below Position, so Position sits on the ground surface and the probe
        /// lands inside the block under it.
        /// </summary>
        public Vector3 FootPositionOffset = new Vector3(0f, -0.1f, 0f);
        public Vector3 FootPosition = new Vector3(0, 0, 0);

        public Vector3 PositionTestPoint = new Vector3(0, 0, 0);

        /// <summary>
        /// Runs for 0.1; while unfinished, UpdateRemote adds InterpolatedVelocity to Position every
        /// frame.
        /// </summary>
        public Tween InterpolationTween = new Tween(0, 0, 0.1f);
        public Vector3 InterpolatedVelocity = new Vector3(0, 0, 0);
        public Vector3 NetworkTargetPosition = new Vector3(0, 0, 0);

        public Vector3 Position = new Vector3(0, 0, 0);
        /// <summary>
        /// Refreshed at most once per lastSafeCheckTime milliseconds, and only while the foot probe
        /// is in a solid block.
        /// </summary>
        public Vector3 LastSafePosition = new Vector3();
        public float lastSafeCheckTime = 1000f;
        public float lastSafeCheckCounter = 0f;

        /// <summary>
        /// TestX, TestY and TestZ each have only one component written, so they stay single-axis
        /// copies of Velocity used for sliding.
        /// </summary>
        public Vector3 TestX = new Vector3(0, 0, 0);
        public Vector3 TestY = new Vector3(0, 0, 0);
        public Vector3 TestZ = new Vector3(0, 0, 0);

        /// <summary>
        /// Runs for 0.33; tread smoke is emitted while it is unfinished, and it restarts when the
        /// player starts moving from a standstill.
        /// </summary>
        public Tween treadSmokeTween = new Tween(0f, 0.1f, 0.33f);
        public Vector3 LastVelocity = new Vector3(0f, 0f, 0f);
        public Vector3 Velocity = new Vector3(0, 0, 0);

        public bool avatarRequested = false;
        /// <summary>
        /// Milliseconds since the last throw; it keeps one throw animation from launching more than
        /// one orb.
        /// </summary>
        protected float throwTriggerCounter = 0;
        private float fallingTime = 0f;
        public const float throwTriggerTime = 0.6f;
        /// <summary>
        /// Milliseconds that must pass between two throws, on top of the Throw tween reaching
        /// throwTriggerTime.
        /// </summary>
        public const float throwTriggerDelay = 450.0f;

        /// <summary>
        /// Death
        /// </summary>
        private Tween fragTween = new Tween(0f, 1f, Player.fragTimeSeconds);
        public bool fragged = false;

        public ScoreView scoreView = new ScoreView();

        /// <summary>
        /// Milliseconds of protection after a hit, during which further calls to hit do nothing.
        /// </summary>
        public float HIT_DELAY = 800f;
        public float hitDelayCounter = 0f;
        public bool Hit = false;
                

        /// <summary>
        /// FUNCTIONS!!!!
        /// </summary>
        public Player()
        {
            // init does not touch Position, so setting Position after it gives the same result as
            // the other constructor.
            init();
            Position = new Vector3(30f, 10f, 30f);    
        }
        public Player(Vector3 position)
        {
            Position = position;
            init();
        }

        /// <summary>
        /// Needs GalaxyGame's GraphicsDevice. It is meant to run once per instance, because
        /// Dictionary.Add throws on the second call when the keys already exist.
        /// </summary>
        public void init()
        {
            // Filled with one identity matrix per bone so BonesToWorldSpace can assign by index
            // instead of adding.
            bonesWorldSpace = new List<Matrix>(AvatarRenderer.BoneCount);
            for (int i = 0; i < AvatarRenderer.BoneCount; i++)
                bonesWorldSpace.Add(Matrix.Identity);

            Tween twister = new Tween(0f, 1f, 0.8f);
            Tween throwTween = new Tween(0f, 1f, 0.9f);
            Tween jumpTween = new Tween(0f, 1f, 0.5f);
            // Created complete so these tweens do not block input until an action resets them.
            twister.MakeComplete();
            throwTween.MakeComplete();
            jumpTween.MakeComplete();
            uninteruptableAnimations.Add((int)PlayerAnimationType.SwingHammer, twister);
            uninteruptableAnimations.Add((int)PlayerAnimationType.Throw, throwTween);
            uninteruptableAnimations.Add((int)PlayerAnimationType.Faint, fragTween);
            uninteruptableAnimations.Add((int)PlayerAnimationType.Jump, jumpTween);
            // Reuses throwTriggerTime (0.6) as the period after which the Fly and Run clips are
            // rewound.
            flyRunAnimationTween = new Tween(0f, 1f, Player.throwTriggerTime);
            basicEffect = new BasicEffect(GalaxyGame.getInstance().GraphicsDevice);
            builder = new Builder(GalaxyGame.getInstance().GraphicsDevice);
        }

        /// <summary>
        /// Must run before Update, DrawItems or debug DrawHud, all of which use these items.
        /// </summary>
        public void CreateItems()
        {
            hammerItem = new HammerItem();
            iceOrbItem = new IceOrbItem();
            fireBallItem = new FireBallItem();
        }

        /// <summary>
        /// Writes the static cap, so every Player gets the 40 limit, then refills this player's
        /// health to it.
        /// </summary>
        public void SetHasHeart()
        {
            Player.MAX_HEALTH = Player.MAX_HEALTH_W_HEART;
            Health = Player.MAX_HEALTH;

        }
        /// <summary>
        /// Lengthens the rise from 540 to 800 ms, so the 0.07 upward velocity is applied for longer
        /// and the jump goes higher.
        /// </summary>
        public void SetHasWings()
        {
            jumpTime = Player.JUMP_TIME_WINGS;
        }
        /// <summary>
        /// Reset followed by MakeComplete leaves the faint finished, so it no longer blocks input.
        /// </summary>
        public void ResetTweens()
        {
            fragged = false;
            fragTween.Reset();
            fragTween.MakeComplete();
        }
        /// <summary>
        /// Refills to the current static cap, which is 40 once SetHasHeart has run.
        /// </summary>
        public void Reset()
        {
            ResetTweens();
            Health = Player.MAX_HEALTH;
        }

        /// <summary>
        /// Builds the clips on first use and then reuses them.
        /// </summary>
        public IAvatarAnimation[] getAnimations()
        {
            if (animations == null)
            {
                animations = AvatarUtil.CreateAnimationData();
            }
            return animations;
        }

        public IAvatarAnimation getCurrentAnimation()
        {
            // Indexes by the enum's int value, so the clip array's order must follow
            // PlayerAnimationType.
            return getAnimations()[(int)currentAnimationType];
        }

        /// <summary>
        /// Stops the Jump clip after jumpEndTime while still airborne, so the avatar holds that
        /// pose until landing clears isJumping.
        /// </summary>
        public void UpdateCurrentAnimation(bool loopAnimation, GameTime gameTime)
        {

            bool keepPlaying = true;
            if (currentAnimationType == PlayerAnimationType.Jump)
            {

                if (getCurrentAnimation().CurrentPosition.Milliseconds > jumpEndTime)
                {
                    if (isJumping)
                        keepPlaying = false;
                }
            }
            if (keepPlaying)
                getCurrentAnimation().Update(gameTime.ElapsedGameTime, loopAnimation);
        }

        public void DrawHud(GameTime gameTime, Matrix view, Matrix projection)        
        {
            GraphicsDevice graphicsDevice = GalaxyGame.getInstance().GraphicsDevice;
            basicEffect.View = view;
            basicEffect.World = Matrix.Identity;
            basicEffect.VertexColorEnabled = true;
            
            basicEffect.Projection = projection;
            // Hearts are skipped on the home world; the score still draws on every planet.
            if (GalaxyGame.getInstance().gameManager.currentPlanet.planetType != PlanetType.HomeWorld)
            {
                SpriteBatch spriteBatch = GalaxyGame.getInstance().spriteBatch; 
                spriteBatch.Begin();

                Texture2D heart = AssetLibrary.Heart;
                // One icon per 10 health of the cap. Once an empty icon is picked, heart stays
                // empty for the rest of the loop; with cap 20 and Health 15, both icons are full,
                // and with Health 10 the second is empty.
                for(int i = 0; i < Player.MAX_HEALTH; i+=10)
                {
                    if(Health <= i)
                        heart = AssetLibrary.HeartEmpty;                    
                    spriteBatch.Draw(heart, Hud.heartPositions[i/10], null, Color.White, 0.0f, Vector2.Zero, 0.75f, SpriteEffects.None, 1.0f);
                }

                spriteBatch.End();
            }
            scoreView.DrawScore(gameTime); 
            
            // Debug only: draws the controlling player's box, the fire ball's seeking box and each
            // enemy's box.
            if(GalaxyGame.DEBUG_MODE)
            {
                GraphicsHelper.drawBound(graphicsDevice, GalaxyGame.getInstance().controllingPlayer.collisionBox, basicEffect, Color.White);
                GraphicsHelper.drawBound(graphicsDevice, fireBallItem.seekingBox, basicEffect, Color.White);

                List<Enemy> enemies = GalaxyGame.getInstance().gameManager.currentPlanet.enemies;
                for (int i = 0; i < enemies.Count; i++)
                {
                    GraphicsHelper.drawBound(graphicsDevice, enemies[i].collisionBox, basicEffect, Color.White);
                }
            }
        }

        /// <summary>
        /// Only the equipped item is drawn; None draws nothing.
        /// </summary>
        public void DrawItems(GameTime gameTime, Matrix view, Matrix projection)
        {
            switch (currentEquipState)
            {
                case PlayerEquipState.Build: hammerItem.Draw(gameTime, this, view, projection); break;
                case PlayerEquipState.IceOrb: iceOrbItem.Draw(gameTime, this, view, projection); break;
                case PlayerEquipState.FireOrb: fireBallItem.Draw(gameTime, this, view, projection); break;
            }
        }

        /// <summary>
        /// Eases a remote player toward the networked position and applies its velocity with the
        /// same slide rules as UpdatePosition. It then ends the Jump animation when the foot probe
        /// lands on a solid block.
        /// </summary>
        public void UpdateRemote(GameTime gameTime)
        {
            World blockWorld = GalaxyGame.getInstance().gameManager.currentPlanet.world;

            // A new correction starts only when a packet arrived, the previous correction has
            // finished, and the gap exceeds 1.5.
            if (packetThisFrame && InterpolationTween.IsComplete())
            {
                if (Vector3.Distance(Position, NetworkTargetPosition) > 1.5f)
                {
                    InterpolationTween.Reset();
                    // Each frame moves 0.166 of the gap measured at the start; a 3-unit gap moves
                    // 0.498 per frame, so six updates cover nearly all of it.
                    InterpolatedVelocity = (NetworkTargetPosition - Position) * 0.16600001f;
                }

            }

            if (!InterpolationTween.IsComplete())
            {
                InterpolationTween.Update(gameTime);
                Position += InterpolatedVelocity;


            }
            
            // Y comes from velocity between packets, and on a packet frame it is replaced outright
            // by the received height.
            Position.Y += Velocity.Y;

            if (packetThisFrame)
            {
                Position.Y = NetworkTargetPosition.Y;
            }
            packetThisFrame = false;


            
            // Only horizontal axes are copied here; Y is already handled above.
            TestX.X = this.Velocity.X;
            TestZ.Z = this.Velocity.Z;

            // Tries the full move, then Z alone, and only if Z succeeds also X, so a blocked
            // diagonal can slide along one wall.
            if (this.TryToMoveTo(Velocity, gameTime, blockWorld))
            {
                /* Nothing to see here... */
            }
            else if (this.TryToMoveTo(TestZ, gameTime, blockWorld))
            {
                if (this.TryToMoveTo(TestX, gameTime, blockWorld))
                {
                    /* Nothing to see here... */
                }
            }

            FootPosition = Position + FootPositionOffset;
            // Landing only ends the jump once the rise has finished, so the first frames of a jump
            // on the ground do not cancel it.
            if (blockWorld.SolidAtPoint(FootPosition))
            {
                if (jumpUpComplete)
                    if (currentAnimationType == PlayerAnimationType.Jump)
                    {
                        isJumping = false;
                        currentAnimationType = PlayerAnimationType.Run;
                    }
            }
        }

        /// <summary>
        /// While portalTween runs, adds one aura particle per frame with a fresh jitter on each
        /// axis.
        /// </summary>
        public void UpdatePortalFuzz(GameTime gameTime)
        {
            if (!portalTween.IsComplete())
            {
                // random.Next(7) gives 0 to 6, so each axis gets one of -0.21, -0.14, -0.07, 0,
                // 0.07, 0.14 or 0.21.
                portalRandom.X = ((float)random.Next(7) - 3) * 0.07f;
                portalRandom.Y = ((float)random.Next(7) - 3) * 0.07f;
                portalRandom.Z = ((float)random.Next(7) - 3) * 0.07f;
                portalTween.Update(gameTime);
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.AuraLarge].AddParticle(Position + Player.MidPositionOffset + portalRandom, Vector3.Zero);
            }
        }
        public void Update(GameTime gameTime)
        {
            // The frag tween is the Faint entry, so this loop advances it too, once a frame.
            foreach (Tween t in uninteruptableAnimations.Values)
                t.Update(gameTime);

            
            // Rebuilds the world box from the reference offsets and Position; it lags one step
            // behind any move made later in the frame.
            collisionBox.l = collisionBoxRef.l + Position.X;
            collisionBox.r = collisionBoxRef.r + Position.X;
            collisionBox.n = collisionBoxRef.n + Position.Z;
            collisionBox.f = collisionBoxRef.f + Position.Z;
            collisionBox.t = collisionBoxRef.t + Position.Y;
            collisionBox.b = collisionBoxRef.b + Position.Y;

            if (this.currentEquipState == PlayerEquipState.IceOrb)
            {
                // Orb collisions are updated only after the orb has left the hand.
                if(!iceOrbItem.inHand)
                    iceOrbItem.UpdateCollision(gameTime);
            }
            else if (this.currentEquipState == PlayerEquipState.FireOrb)
            {
                if (!fireBallItem.inHand)
                    fireBallItem.UpdateCollision(gameTime);
            }
            

            throwTriggerCounter += gameTime.ElapsedGameTime.Milliseconds;
            // Fires once per throw: when the Throw tween is running and its Time has passed 0.6,
            // and at least 450 ms have passed since the last throw. Resetting the counter stops a
            // second orb within the same 0.9 animation.
            if (this.currentAnimationType == PlayerAnimationType.Throw && !uninteruptableAnimations[(int)PlayerAnimationType.Throw].IsComplete() && uninteruptableAnimations[(int)PlayerAnimationType.Throw].Time > Player.throwTriggerTime
                && throwTriggerCounter > Player.throwTriggerDelay)
            {
                throwTriggerCounter = 0;
                if (currentEquipState == PlayerEquipState.IceOrb)
                    iceOrbItem.Throw(this);
                else if (currentEquipState == PlayerEquipState.FireOrb)
                    fireBallItem.Throw(this);
            }

            flyRunAnimationTween.Update(gameTime);
            // Every 0.6 the Fly and Run clips jump back to their start.
            if (flyRunAnimationTween.IsComplete())
            {
                getAnimations()[(int)PlayerAnimationType.Fly].CurrentPosition = TimeSpan.Zero;
                getAnimations()[(int)PlayerAnimationType.Run].CurrentPosition = TimeSpan.Zero;
                flyRunAnimationTween.Reset();
            }

        }

        /// <summary>
        /// Reads the pad of InputManager.controllingPlayer, not playerIndex. Face buttons equip an
        /// item on the first press and use it on the next press, A starts a jump, the left stick
        /// sets facing and velocity, and the right stick turns the camera. All of this is skipped
        /// while a blocking tween runs or the game is paused.
        /// </summary>
        public void UpdateInput(GameTime gameTime, BaseCamera camera)
        {
            // The hit cooldown only advances here, so it counts time only while input is being
            // updated.
            hitDelayCounter += gameTime.ElapsedGameTime.Milliseconds;

            lastGamePadState = currentGamePadState;
            currentGamePadState = GamePad.GetState(InputManager.controllingPlayer);
            Vector2 leftThumbstick = currentGamePadState.ThumbSticks.Left;
            Vector2 rightThumbstick = currentGamePadState.ThumbSticks.Right;
            bool canMove = true;
            // A single unfinished blocking tween is enough to block movement.
            foreach (Tween t in uninteruptableAnimations.Values)
            {
                if (!t.IsComplete())
                {
                    canMove = false;
                }
            }

            // Either shoulder, on the frame it goes down, unequips the current item.
            if (currentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed && lastGamePadState.Buttons.LeftShoulder != ButtonState.Pressed)
            {
                this.currentEquipState = PlayerEquipState.None;
            }
            else if (currentGamePadState.Buttons.RightShoulder == ButtonState.Pressed && lastGamePadState.Buttons.RightShoulder != ButtonState.Pressed)
            {
                this.currentEquipState = PlayerEquipState.None;
            }
            if (canMove && !GalaxyGame.getInstance().isPaused())
            {
                // Y, X and B are checked in this order with else-if, so only one action is taken
                // per frame.
                if (InputManager.IsGamePadYTriggered())
                {
                    // Without the relic, pressing the button plays the missing-relic sound and
                    // changes nothing.
                    if (GalaxyGame.getInstance().progressData.acquiredHammer)
                    {
                        if (this.currentEquipState == PlayerEquipState.Build)
                        {
                            this.PlayAnimation(PlayerAnimationType.SwingHammer);
                            uninteruptableAnimations[(int)PlayerAnimationType.SwingHammer].Reset();
                            // Clearing canMove makes the thumbstick branch below zero horizontal
                            // velocity for this frame.
                            canMove = false;
                            // Builds only when the builder reports that its target is in a
                            // buildable area.
                            if (this.builder.blockInBuildableArea)
                            {
                                GalaxyGame.getInstance().blockManager.Build(this.builder.blockPrevious, true);
                            }
                        }
                        else
                        {
                            this.currentEquipState = PlayerEquipState.Build;
                        }
                    }
                    else
                    {
                        AudioManager.Play(AvatarGalaxyAudio.MissingRelic, AvatarGalaxyAudio.Player);
                    }
                        
                }
                else if (InputManager.IsGamePadXTriggered())
                {
                    if (GalaxyGame.getInstance().progressData.acquiredIceOrb)
                    {
                        if (this.currentEquipState == PlayerEquipState.IceOrb)
                        {
                            this.PlayAnimation(PlayerAnimationType.Throw);
                            uninteruptableAnimations[(int)PlayerAnimationType.Throw].Reset();
                            canMove = false;
                        }
                        else
                        {
                            this.currentEquipState = PlayerEquipState.IceOrb;
                        }
                    }
                    else
                    {
                        AudioManager.Play(AvatarGalaxyAudio.MissingRelic, AvatarGalaxyAudio.Player);
                    }
                      
                }
                else if (InputManager.IsGamePadBTriggered())
                {
                    if (GalaxyGame.getInstance().progressData.acquiredFireOrb)
                    {
                        if (this.currentEquipState == PlayerEquipState.FireOrb)
                        {
                            this.PlayAnimation(PlayerAnimationType.Throw);
                            uninteruptableAnimations[(int)PlayerAnimationType.Throw].Reset();
                            canMove = false;
                        }
                        else
                        {
                            this.currentEquipState = PlayerEquipState.FireOrb;
                        }
                    }
                    else
                    {
                        AudioManager.Play(AvatarGalaxyAudio.MissingRelic, AvatarGalaxyAudio.Player);
                    }
                    
                }
                else if (!this.isJumping && !dialogAvailable &&  currentGamePadState.Buttons.A == ButtonState.Pressed)
                {
                    this.PlayAnimation(PlayerAnimationType.Jump);
                    uninteruptableAnimations[(int)PlayerAnimationType.Jump].Reset();
                    this.isJumping = true;
                    this.jumpUpComplete = false;
                    AudioManager.Play(AvatarGalaxyAudio.Jump, AvatarGalaxyAudio.Player);
                    // Eight tread-smoke particles at the last computed foot position mark the
                    // take-off.
                    for (int i = 0; i < 8; i++)
                        ParticleSystemManager.particleSystems[(int)ParticleSystemType.TreadSmoke].AddParticle(FootPosition, Vector3.Zero); 
                }
                
                // Stick deflection under 0.2, or a blocked frame, stops horizontal movement.
                if (leftThumbstick.Length() > Player.flyForwardSpeed && canMove)
                {           
                    // Normalize the left thumbstick as a radian angle
                    leftThumbstick.Normalize();
                    // Turns stick direction into a world yaw relative to the camera; the quarter
                    // turn aligns stick-up with the camera's forward.
                    float newAngle = (float)Math.Atan2(leftThumbstick.Y, leftThumbstick.X) + MathHelper.PiOver2 + camera.Yaw;
                    // Lerp(newAngle, AvatarYaw, 0.01) keeps 99% of the new angle; newAngle 1.0 and
                    // AvatarYaw 0 give 0.99.
                    AvatarYaw = MathHelper.Lerp(newAngle, AvatarYaw, 0.01f);

                    // The stick is normalized, so speed is always forwardSpeed; yaw 0 gives
                    // velocity (0, 0, -0.0909).
                    this.Velocity.X = -(float)Math.Sin(AvatarYaw) * Player.forwardSpeed;
                    this.Velocity.Z = -(float)Math.Cos(AvatarYaw) * Player.forwardSpeed;

                    //keep the jump animation if already set.
                    if (!this.isJumping)
                    {
                        currentAnimationType = PlayerAnimationType.Run;
                    }
                    
                    // Footsteps play only when vertical velocity is exactly zero, which
                    // UpdatePosition sets on landing.
                    if (Velocity.Y == 0 && GalaxyGame.getInstance().galaxyAudio.canPlay(RepeatableSounds.WalkingSound))
                    {
                        Audio next = AvatarGalaxyAudio.FootstepsQueue.GetAudio();
                        AudioManager.Play(next, AvatarGalaxyAudio.Player);
                    }
                }
                else 
                {
                    Velocity.X = 0;
                    Velocity.Z = 0;
                    // Stopping from a run picks a random idle; other animations are left as they
                    // are.
                    if(this.currentAnimationType == PlayerAnimationType.Run)
                        PlayRandomIdle();
                }

                // Normalizing the whole stick vector makes the yaw step depend on direction, not
                // deflection; (0.5, 0) becomes 1.
                if(Math.Abs(rightThumbstick.X) > 0.1f)
                {
                    rightThumbstick.Normalize();
                    camera.adjustYaw(rightThumbstick.X);
                }
                if (Math.Abs(rightThumbstick.Y) > 0.1f)
                {
                    // Vertical right-stick input changes the auto camera's height, scaled by 1.4.
                    GalaxyGame.getInstance().gameManager.cameraManager.autoCamera.adjustHeight(rightThumbstick.Y * 1.4f);
                }
            }
        }
        /// <summary>
        /// The picker runs only while the hammer is equipped.
        /// </summary>
        public void UpdateBuilder()
        {
            if (this.currentEquipState == PlayerEquipState.Build)
            {
                this.builder.UpdatePicker();
            }
        }
        public void DrawBuilder(GameTime gameTime, Matrix view, Matrix projection)
        {
            if (this.currentEquipState == PlayerEquipState.Build)
            {
                this.builder.Draw(gameTime, GalaxyGame.getInstance().GraphicsDevice, view, projection);
            }
        }


        /// <summary>
        /// Counts a hit only after HIT_DELAY ms have passed since the last accepted one, then
        /// restarts that window and rumbles the pad for 240.
        /// </summary>
        public void hit()
        {
            if (hitDelayCounter > HIT_DELAY)
            {
                hitDelayCounter = 0;
                stars();
                Health -= 10;
                InputManager.setVibration(0, 1.0f, 240);
            }
        }

        public void stars()
        {
            int starCount = random.Next(16, 36);
            for (int s = 0; s < starCount; s++)
            {
                
            }
        }

        /// <summary>
        /// Does nothing until the avatar renderer exists and reports Ready.
        /// </summary>
        public void BonesToWorldSpace()
        {
           if (avatarRenderer != null)
           {
               if (avatarRenderer.State == AvatarRendererState.Ready)
               {
                    BonesToWorldSpace(avatarRenderer, getCurrentAnimation(), bonesWorldSpace);
               }
           }
        }

        /// <summary>
        /// Walks bones in index order and reads each parent from the list already written in this
        /// pass, so every parent must have a lower index than its children. Root bones use
        /// renderer.World.
        /// </summary>
        private void BonesToWorldSpace(AvatarRenderer renderer, IAvatarAnimation animation, List<Matrix> boneToUpdate)
        {
	        IList<Matrix> bindPose = renderer.BindPose;
            IList<Matrix> boneTransforms = animation.BoneTransforms;
            IList<int> parentBones = renderer.ParentBones;

            for (int bone = 0; bone < AvatarRenderer.BoneCount; bone++)
            {
                Matrix parent = (parentBones[bone] != -1) ?
                                boneToUpdate[parentBones[bone]] :
                                renderer.World;
                // With XNA's row-vector order, the clip transform is applied first, then the bind
                // pose, then the parent's world matrix.
                boneToUpdate[bone] = Matrix.Multiply(Matrix.Multiply(boneTransforms[bone], bindPose[bone]), parent);
            }
        }

        public void PlayRandomIdle()
        {
            // Picks enum value 0, 1 or 2; a fragged player keeps its current animation.
            if (!fragged)
                PlayAnimation((PlayerAnimationType)random.Next(3));
        }

        public void PlayAnimation(PlayerAnimationType animation)
        {
            if (animation == PlayerAnimationType.SwingHammer)
            {
                // SwingHammer and Jump start 0.65 seconds into their clips; every other clip
                // restarts from zero.
                getAnimations()[(int)animation].CurrentPosition = TimeSpan.FromSeconds(0.65);
            }
            else if (animation == PlayerAnimationType.Jump)
            {
                getAnimations()[(int)animation].CurrentPosition = TimeSpan.FromSeconds(0.65);
            }
            else
            {
                getAnimations()[(int)animation].CurrentPosition = TimeSpan.Zero;
            }
            currentAnimationType = animation;
        }

        /// <summary>
        /// With a gamer, the description loads asynchronously and the renderer is created in
        /// LoadAvatarDescription. Without one, a random avatar is created at once.
        /// </summary>
        public void LoadAvatar(Gamer gamer)
        {
            if (gamer != null)
            {
                this.gamer = gamer;
                AvatarDescription.BeginGetFromGamer(gamer, LoadAvatarDescription, null);
            }
            else
            {
                avatarDescription = AvatarDescription.CreateRandom();
                avatarRenderer = new AvatarRenderer(avatarDescription);
            }
        }

        /// <summary>
        /// If the description is invalid, avatarRenderer is not replaced, so BonesToWorldSpace
        /// keeps skipping while it is null.
        /// </summary>
        public void LoadAvatarDescription(IAsyncResult result)
        {
            avatarDescription = AvatarDescription.EndGetFromGamer(result);
            if (avatarDescription.IsValid)
            {
                avatarRenderer = new AvatarRenderer(avatarDescription);
                avatarRenderer.Projection = GalaxyGame.getInstance().gameManager.cameraManager.getCurrentCamera().Projection;
            }
        }

        /// <summary>
        /// Applies jump impulse, gravity, ground snapping, the safe-position record, the fall-out
        /// check, tread smoke and sliding horizontal movement, in that order. Pause or dialog only
        /// zeroes horizontal speed and does not return, so gravity still acts.
        /// </summary>
        public void UpdatePosition(GameTime gameTime, World blockWorld)
        {             
            if(GalaxyGame.getInstance().isPaused() || inDialog)
            {
                Velocity.X = 0;
                Velocity.Z = 0;
                currentAnimationType = PlayerAnimationType.Idle2;
                GalaxyGame.getInstance().gameManager.ResetInputDelay();
            }
            fallingTime += gameTime.ElapsedGameTime.Milliseconds;
            if (!jumpUpComplete)
            {
                jumpCounter += gameTime.ElapsedGameTime.Milliseconds;
                // From 80 to 540 ms after the press, Y velocity is reset to 0.07 each frame; after
                // gravity below, the net rise is 0.0627 per frame.
                if (jumpCounter > jumpDelay)
                {
                    this.Velocity.Y = 0.07f;
                }
                if (jumpCounter > jumpTime)
                {
                    jumpCounter = 0;
                    jumpUpComplete = true;
                }
            }

            // Gravity adds 0.0073 downward per frame until speed reaches about -1.2, which is the
            // fall speed limit.
            if(Velocity.Y > -1.2f)
                this.Velocity.Y -= 0.0073f;
            

            HeadPosition = Position + HeadPositionOffset;
            FootPosition = Position + FootPositionOffset;
            bool footSolid = blockWorld.SolidAtPoint(FootPosition);
            // Contact at foot, at head, or at or below height zero resets fallingTime, but only a
            // solid foot stops the fall.
            if (footSolid || blockWorld.SolidAtPoint(HeadPosition) || Position.Y <= 0f)
            {
                if (blockWorld.SolidAtPoint(FootPosition))
                {
                    if (jumpUpComplete)
                    {
                        isJumping = false;
                        
                    }
                    // Snapping happens only while falling, so an upward jump can pass through this
                    // point.
                    if (Velocity.Y < 0f)
                    {
                        Velocity.Y = 0f;

                        PositionTestPoint = Position;
                        // Climbs in whole units until the test point leaves solid, then keeps the
                        // integer part; 4.95 inside a block becomes 5.95, then 5.
                        while (blockWorld.SolidAtPoint(PositionTestPoint))
                        {
                            PositionTestPoint.Y += 1f;
                        }
                        Position.Y = (int)PositionTestPoint.Y;
                    }
                }
                fallingTime = 0f;
            }
            Position.Y += this.Velocity.Y;

            //Last Safe Check
            lastSafeCheckCounter += gameTime.ElapsedGameTime.Milliseconds;
            // Uses footSolid from before this frame's move, so the saved spot is one where the
            // foot was on a block.
            if (lastSafeCheckCounter > lastSafeCheckTime)
            {
                lastSafeCheckCounter = 0;
                if (footSolid)
                {
                    LastSafePosition.X = Position.X;
                    LastSafePosition.Y = Position.Y;
                    LastSafePosition.Z = Position.Z;
                }
            }

            if (HeadPosition.Y < Constants.Y_THRESHHOLD)
            {                
                // Falling below the reset threshold drops health to zero once; a player already
                // fragged is left alone.
                if (HeadPosition.Y < Constants.Y_THRESHHOLD_RESET)
                {
                    if (!fragged)
                    {
                        Health = 0;
                    }
                }
            }

            // A start from a full horizontal stop restarts the smoke burst.
            if (LastVelocity.X == 0f && LastVelocity.Z == 0f && (Velocity.X != 0f || Velocity.Z != 0f))
            {
                treadSmokeTween.Reset();
            }
            if (!treadSmokeTween.IsComplete())
            {
                treadSmokeTween.Update(gameTime);
                // No tread smoke while airborne from a jump, though the burst's time still runs
                // out.
                if(!isJumping)
                    ParticleSystemManager.particleSystems[(int)ParticleSystemType.TreadSmoke].AddParticle(FootPosition, Constants.Vec3Zero);
            }

            TestX.X = this.Velocity.X;
            TestY.Y = this.Velocity.Y;
            TestZ.Z = this.Velocity.Z;

            // Same slide order as UpdateRemote: full move, then Z, then X only if Z moved.
            if (this.TryToMoveTo(Velocity, gameTime, blockWorld))
            {
                /* Nothing to see here... */
            }
            else if (this.TryToMoveTo(TestZ, gameTime, blockWorld))
            {
                if (this.TryToMoveTo(TestX, gameTime, blockWorld))
                {
                    /* Nothing to see here... */
                }
            }

            // Only horizontal velocity is kept, since the smoke trigger only looks at X and Z.
            LastVelocity.X = Velocity.X;
            LastVelocity.Z = Velocity.Z;
        }

        /// <summary>
        /// Probes 0.3 beyond the step along the full 3D vector, at body, foot and head height. Only
        /// X and Z are applied; a step of 0.0909 along X is checked at 0.3909.
        /// </summary>
        private bool TryToMoveTo(Vector3 moveVector, GameTime gameTime, World blockWorld)
        {
            float length = moveVector.Length();
            Vector3 moveVectorNormalized = moveVector;
            moveVectorNormalized.Normalize();
            moveVectorNormalized *= (length + 0.3f);
            Vector3 futurePosition = Position + moveVectorNormalized;
            Vector3 futureHeadPosition = futurePosition + HeadPositionOffset;
            Vector3 futureFootPosition = futurePosition;
            bool boundSolid = false;
            
            if (!blockWorld.SolidAtPoint(futurePosition) &&
                !blockWorld.SolidAtPoint(futureFootPosition) && 
                !blockWorld.SolidAtPoint(futureHeadPosition) && 
                !boundSolid)
            {
                Position.X += moveVector.X;
                Position.Z += moveVector.Z;
                return true;
            }
            else
            {
                BlockType footType = blockWorld.BlockAtPoint(futureFootPosition);
                BlockType headType = blockWorld.BlockAtPoint(futureHeadPosition);
                BlockType massType = blockWorld.BlockAtPoint(futurePosition); 

                return false;
            }
        }

        /// <summary>
        /// AsyncState must be the Gamer that started the request; the picture stream is disposed
        /// once the texture is built.
        /// </summary>
        public void EndGetProfile(IAsyncResult result)
        {
            this.profile = (result.AsyncState as Gamer).EndGetProfile(result);
            using (System.IO.Stream picture = profile.GetGamerPicture())
            {
                this.profileImage = Texture2D.FromStream(GalaxyGame.getInstance().GraphicsDevice, picture);
            }
        }

    }
}
