/*
 * A collectible ice orb relic at a fixed spot, drawn smaller than the heart at scale 0.15.
 * Acquiring it sets the ice orb progress flag and shows relic screen 3 before the base relic
 * handling. Each Update emits one IceAura particle with a random drift, and Draw renders the orb
 * model with default lighting.
 */
using System;
using TechCraftEngine.Particles;
using TechCraftEngine.WorldEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public class IceOrb : Relic
    {
        private Random rnd = new Random();

        public static Vector3 AURA_OFFSET = new Vector3(0.0f, 0.1f, 0.0f);
        private Vector3 auraVelocity = Vector3.Zero;


        public IceOrb()
            :base()
        {
            this.Scale = 0.15f;
            this.Position = new Vector3(69f, 21.4f, 99f);
        }

        public override void RelicAcquired()
        {
            GalaxyGame.getInstance().progressData.acquiredIceOrb = true;
            GalaxyGame.getInstance().ShowRelicScreen(3);
            base.RelicAcquired();
        }

        public override void Update(GameTime gameTime)
        {
            // Each component is 0 to 0.045 in steps of 0.005, so the aura drifts only toward
            // positive X, Y and Z.
            auraVelocity.X = rnd.Next(10) * 0.005f;
            auraVelocity.Y = rnd.Next(10) * 0.005f;
            auraVelocity.Z = rnd.Next(10) * 0.005f;
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.IceAura].AddParticle(Position + AURA_OFFSET, auraVelocity);          
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // Uses the same scale, half-turn and translation order as the heart.
            Matrix modelworld = Matrix.CreateScale(Scale) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);
            
            foreach (var mesh in AssetLibrary.iceOrb.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = modelworld;
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
            base.Draw(gameTime, view, projection);
        }
    }
}
