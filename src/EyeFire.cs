/*
 * Drives a projectile that flies in a straight line, leaves a trail of small aura particles and is
 * drawn as the eyeball model shrunk to 0.07 of its size. Init stores the start position and a
 * velocity cut down to 0.05 of the one given. Update advances it and refreshes its bounds, and
 * Draw renders it with the view and projection passed in.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TechCraftEngine.WorldEngine;

namespace AvatarGalaxy
{
    public class EyeFire:Projectile
    {
        public const float SCALE = 0.07f;
        public const float speed = 0.05f;
        public float AURA_PARTICLE_DELAY = 50;
        public float auraParticleCounter = 0;

        public override void Init(GameTime gameTime, Vector3 Position, Vector3 Velocity)
        {
            Id = (int)ProjectileType.EyeFire;

            this.Position = Position;
            // A velocity of (0, 0, 20) becomes (0, 0, 1), the distance moved on each Update call.
            this.Velocity = Velocity * speed;
        }

        public override void Update(GameTime gameTime, Matrix view, Matrix projection, World blockWorld)
        {
            // The step is applied once per call and is not scaled by elapsed time, so the speed
            // depends on how often Update runs.
            Position += Velocity;

            auraParticleCounter+= gameTime.ElapsedGameTime.Milliseconds;
            // This emits at most one particle into the small aura system per 50 ms of game time. The counter
            // resets to 0, so any leftover time is dropped.
            if (auraParticleCounter > AURA_PARTICLE_DELAY)
            {
                auraParticleCounter = 0;
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.AuraSmall].AddParticle(Position, Vector3.Zero);
            }

            UpdateBounds();
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {

            Model model = AssetLibrary.Eyeball;

            Matrix scale = Matrix.CreateScale(SCALE);
            // Scaling comes first, so the model shrinks about its own origin before it is moved to
            // Position.
            Matrix worldMatrix = scale * Matrix.CreateTranslation(Position);


            // Draw the model, using BasicEffect.
            foreach (ModelMesh mesh in model.Meshes)
            {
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

        public static Random random = new Random();
    }
}
