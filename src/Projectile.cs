/*
 * Projectiles that are reused from pools. Projectile holds position, velocity, a collision box
 * rebuilt from a local reference box, completion and pool flags, and virtual Init, Update and Draw
 * methods for subclasses to override. CollisionCheck only acts once THROW_DELAY has passed, then
 * tests the current planet's block world and every player. A projectile hitting the controlling
 * player damages it and completes the projectile. The static Create methods are the factories the
 * game's pools use. FallingStarProjectile spawns high at a random spot, falls by a fixed step each
 * update, trails particles and completes below a set height.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TechCraftEngine.WorldEngine;
using com.dreamwagon.axe;

namespace AvatarGalaxy
{
    public class Projectile
    {
        /// <summary>
        /// Milliseconds of flight before CollisionCheck starts testing anything.
        /// </summary>
        public const float THROW_DELAY = 130f;

        
        public Vector3 Position = Vector3.Zero;
        public Vector3 Velocity = Vector3.Zero;

        public Bound3f collisionBoxRef = new Bound3f(-0.07f, 0.07f, 0.07f, -0.07f, -0.07f, 0.07f);
        /// <summary>
        /// Much larger box for FlashPointCollidingWithPlayer, about 2 units on each side of
        /// Position.
        /// </summary>
        public Bound3f flashPointBoxRef = new Bound3f(-2.07f, 2.07f, 2.07f, -2.07f, -2.07f, 2.07f);
        public Bound3f collisionBox = new Bound3f();
        public Bound3f flashPointcollisionBox = new Bound3f();

        public bool forControllingPlayer = false;
        public float throwTime = 0f;
        public bool collidedWithPlayer = false;

        private bool isCompleted = false;
        private bool ignorePool = false;

        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public bool IsCompleted
        {
            get { return isCompleted; }
            set { isCompleted = value; }
        }

        public bool IgnorePool
        {
            get { return ignorePool; }
            set { ignorePool = value; }
        }

        /// <summary>
        /// Virtual so subclasses can react to a hit; the base only marks the projectile completed.
        /// </summary>
        public virtual void hasCollided()
        {
            isCompleted = true;
        }

        /// <summary>
        /// Clears per-flight state for reuse from a pool. Position, Velocity and Id are left as
        /// they are, for Init to set.
        /// </summary>
        public virtual void Reset()
        {
            forControllingPlayer = false;
            throwTime = 0f;
            isCompleted = false;
            collidedWithPlayer = false;
        }

        public virtual void Init(GameTime gameTime, Player player)
        {
            Position = player.Position;
        }

        public virtual void Init(GameTime gameTime, Vector3 Position, Vector3 Velocity)
        {
            this.Position = Position;
            this.Velocity = Velocity;
        }
        public virtual void Update(GameTime gameTime, Matrix view, Matrix projection, World blockWorld)
        {

        }

        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {

        }

        /// <summary>
        /// collisionBox is stale until this runs after a move; CollisionCheck uses whatever it last
        /// set.
        /// </summary>
        protected void UpdateBounds()
        {
            collisionBox.l = collisionBoxRef.l + this.Position.X;
            collisionBox.r = collisionBoxRef.r + this.Position.X;
            collisionBox.n = collisionBoxRef.n + this.Position.Z;
            collisionBox.f = collisionBoxRef.f + this.Position.Z;
            collisionBox.t = collisionBoxRef.t + this.Position.Y;
            collisionBox.b = collisionBoxRef.b + this.Position.Y;
        }

        /// <summary>
        /// Check for collisions in both the world and with the player
        /// </summary>
        /// <param name="gameTime"></param>
        public bool CollisionCheck(GameTime gameTime)
        {
            // At 16 ms frames, checks begin on the 9th call (144 > 130). Until then, the method
            // returns the previous collidedWithPlayer, which is false after Reset.
            throwTime += gameTime.ElapsedGameTime.Milliseconds;
            if (throwTime > THROW_DELAY)
            {
                World blockWorld = GalaxyGame.getInstance().gameManager.currentPlanet.world;
                if (blockWorld.SolidAtPoint(Position))
                {
                    hasCollided();
                }

                if (!isCompleted)
                {
                    // The first intersecting player ends the loop. Only the controlling player,
                    // matched by gamertag, is hit and completes the projectile. Touching another
                    // player returns true but leaves the projectile live.
                    foreach (Player player in GalaxyGame.getInstance().players.Values)
                    {
                        collidedWithPlayer = player.collisionBox.intersects(collisionBox);
                        if (collidedWithPlayer)
                        {
                            if (player.gamer.Gamertag.Equals(GalaxyGame.getInstance().controllingPlayer.gamer.Gamertag))
                            {
                                player.hit();
                                hasCollided();
                            }
                            break;
                        }
                    }
                }
            }

            return collidedWithPlayer;
        }

        /// <summary>
        /// Rebuilds the large box around Position and hits the given player on overlap. It does not
        /// complete the projectile, so it can hit again on each call.
        /// </summary>
        public void FlashPointCollidingWithPlayer(Player player)
        {
            flashPointcollisionBox.l = flashPointBoxRef.l + this.Position.X;
            flashPointcollisionBox.r = flashPointBoxRef.r + this.Position.X;
            flashPointcollisionBox.n = flashPointBoxRef.n + this.Position.Z;
            flashPointcollisionBox.f = flashPointBoxRef.f + this.Position.Z;
            flashPointcollisionBox.t = flashPointBoxRef.t + this.Position.Y;
            flashPointcollisionBox.b = flashPointBoxRef.b + this.Position.Y;

            if (player.collisionBox.intersects(flashPointcollisionBox))
            {
                player.hit();
            }
        }

        /// <summary>
        /// Factories handed to the pools in LoadContent, one per ProjectileType.
        /// </summary>
        public static Projectile CreateFallingStar()
        {
            return new FallingStarProjectile();
        }

        public static Projectile CreateEyeFire()
        {
            return new EyeFire();
        }

        public static Projectile CreateDesertSkull()
        {
            return new DesertSkull();
        }
    }

    public class FallingStarProjectile : Projectile
    {
        public float gravity = 0f;

        public const float speed = 0.2f;
        /// <summary>
        /// Shared by all stars, so the spawn pattern comes from one sequence.
        /// </summary>
        public static Random random = new Random();
        public float flameCounter = 0f;
        /// <summary>
        /// A trail particle is emitted each time more than 50 ms has built up.
        /// </summary>
        public float flameTime = 50f;

        

        /// <summary>
        /// The player argument is ignored. X and Z are whole numbers from -100 to 99, and Y starts
        /// at 80. Next(3, 8) gives 3 to 7, so the fall step is -0.06 to -0.14 per update. At -0.06
        /// it takes about 1834 updates to go from 80 to -30.
        /// </summary>
        public override void Init(GameTime gameTime, Player player)
        {
            gravity = 0;
            
            Id = (int)ProjectileType.FallingStarProjectile;

            // LANDING COORDINATES
            Position.X = random.Next(-100,100); 
            Position.Z = random.Next(-100, 100);

            // SPAWNING COORDINATES
            Position.Y = 80f;

            Velocity = Vector3.Zero;
            Velocity.X = -0.002f;
            Velocity.Y = random.Next(3, 8) * -0.02f;
            

        }

        public override void Update(GameTime gameTime, Matrix view, Matrix projection, World blockWorld)
        {
            flameCounter += gameTime.ElapsedGameTime.Milliseconds;            
            
           
            if (flameCounter > flameTime)
            {
                flameCounter = 0;
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.FallingStar].AddParticle(Position, Vector3.Zero);
            }

            // Moves one fixed step per Update call, not scaled by elapsed time.
            Position += Velocity;

            // Bounds are refreshed after the move so collision tests see the new position.
            UpdateBounds();

            // Falling to -30 or lower marks the star done, so its owner can return it to the pool.
            if (this.Position.Y <= -30f)
            {
                this.IsCompleted = true;
            }
            
            
        }

        /// <summary>
        /// Draws nothing; the star shows only through the particles emitted in Update.
        /// </summary>
        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            
        }
    }

}
