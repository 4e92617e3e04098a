/*
 * Base enemy that draws a model at its position, hurts the controlling player on contact and comes
 * back some time after being killed. Update moves a collision box along with the position and
 * tests it against the player's box, then runs a regeneration timer that reactivates the enemy.
 * Kill clears that timer, marks the enemy inactive and plays a cry sound. Subclasses override
 * Update, Kill and Draw and call the base versions for these shared steps.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using com.dreamwagon.axe;

namespace AvatarGalaxy
{
    public class Enemy
    {
        public static Random rnd = new Random();

        public EnemyState state = EnemyState.Sentry;
        public Vector3 Velocity = Vector3.Zero;
        public Vector3 Direction;
        public Vector3 Position;
        public Vector3 PositionOffset = Vector3.Zero;

        public float Scale;
        public Model Model;
        public float Pitch;
        public float Yaw;
        public float Roll;
        public float YawOffset;

        public Vector3 etherOffset = new Vector3(0, 0.7f, 0);
        public Vector3 etherVelocity = new Vector3(0, 0, 0);
        public Vector3 etherRandom = new Vector3(0, 0, 0);

        public bool isActive = true;

        /// <summary>
        /// Milliseconds of game time before an inactive enemy returns; 115000 ms is 115 seconds,
        /// about 6900 updates at 60 per second.
        /// </summary>
        public float REGEN_TIME = 115000;
        public float regenCounter = 0;

        /// <summary>
        /// Box relative to Position; Update adds the position to each face to fill collisionBox.
        /// </summary>
        public Bound3f collisionBoxRef = new Bound3f(-0.5f, 1.5f, 0.5f, 0f, -0.5f, 0.5f);
        public Bound3f collisionBox = new Bound3f();

        public Enemy(Model model, float scale, Vector3 position)
        {
            Scale = scale;
            Model = model;
            Position = position;
        }

        public virtual void Kill()
        {
            regenCounter = 0;
            isActive = false;

            Audio etherCryAudio = AvatarGalaxyAudio.EtherQueue.GetAudio();
            AudioManager.Play(etherCryAudio, AvatarGalaxyAudio.Enemy);
        }

        public virtual void Update(GameTime gameTime)
        {
            if (this.isActive)
            {
                collisionBox.l = collisionBoxRef.l + Position.X;
                collisionBox.r = collisionBoxRef.r + Position.X;
                collisionBox.n = collisionBoxRef.n + Position.Z;
                collisionBox.f = collisionBoxRef.f + Position.Z;
                collisionBox.t = collisionBoxRef.t + Position.Y;
                collisionBox.b = collisionBoxRef.b + Position.Y;

                if (collisionBox.intersects(GalaxyGame.getInstance().controllingPlayer.collisionBox))
                {
                    if (!GalaxyGame.getInstance().controllingPlayer.fragged)
                    {
                        GalaxyGame.getInstance().controllingPlayer.hit();
                    }
                }
            }

            // The timer also runs while active, so an active enemy's counter just wraps back to
            // zero; Kill zeroes it, so a killed enemy stays away the full REGEN_TIME.
            this.regenCounter += gameTime.ElapsedGameTime.Milliseconds;
            if (this.regenCounter > REGEN_TIME)
            {
                this.isActive = true;
                this.regenCounter = 0;
            }
            
        }

        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            if (this.isActive)
            {

                // Scale, then pitch, yaw plus YawOffset and roll, then move to Position plus
                // PositionOffset; the offset shifts only the drawn model, not the collision box.
                Matrix worldMatrix = Matrix.CreateScale(Scale)
                              * Matrix.CreateRotationX(Pitch)
                              * Matrix.CreateRotationY(Yaw + YawOffset)
                              * Matrix.CreateRotationZ(Roll)
                              * Matrix.CreateTranslation(Position.X + PositionOffset.X, Position.Y + PositionOffset.Y, Position.Z + PositionOffset.Z);

                foreach (ModelMesh mesh in Model.Meshes)
                {
                    // Each mesh effect must be a BasicEffect, since the foreach casts it.
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();
                        effect.World = worldMatrix;
                        effect.View = view;
                        effect.Projection = projection;
                    }
                    mesh.Draw();
                }
            }
        }

        /// <summary>
        /// Yaw around the Y axis of the vector from target to source, zero along +Z; for source
        /// (1,0,0) and target at the origin it returns atan2(1, 0), a quarter turn. The difference
        /// is also left in Direction.
        /// </summary>
        public float GetRotation(Vector3 source, Vector3 target)
        {
            Direction = source - target;
            return (float)Math.Atan2(Direction.X, Direction.Z);
        }


        
    }
}
