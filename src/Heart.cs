/*
 * A collectible heart relic at a fixed spot. Acquiring it sets the heart progress flag, tells the
 * controlling player it has the heart and shows relic screen 2, all before the base relic
 * handling. Every Update emits one aura particle with a random drift, and Draw renders the heart
 * model with default lighting before the base draw.
 */
using System;
using com.dreamwagon.axe;
using TechCraftEngine.Particles;
using TechCraftEngine.WorldEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public class Heart : Relic
    {
        private Random rnd = new Random();

        public static Vector3 HEART_AURA_OFFSET = new Vector3(0.0f, 0.35f, 0.0f);
        private Vector3 auraVelocity = Vector3.Zero;


        public Heart()
            :base()
        {
            this.Scale = 0.35f;
            this.Position = new Vector3(31f, 5.5f, 66f);
        }

        public override void RelicAcquired()
        {
            GalaxyGame.getInstance().progressData.acquiredHeart = true;
            GalaxyGame.getInstance().controllingPlayer.SetHasHeart();
            GalaxyGame.getInstance().ShowRelicScreen(2);
           
            base.RelicAcquired();
        }

        public override void Update(GameTime gameTime)
        {
            // rnd.Next(10) yields 0 to 9, so each velocity component is one of 0, 0.005 and so on
            // up to 0.045, and is never negative.
            auraVelocity.X = rnd.Next(10) * 0.005f;
            auraVelocity.Y = rnd.Next(10) * 0.005f;
            auraVelocity.Z = rnd.Next(10) * 0.005f;
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.Aura].AddParticle(Position + HEART_AURA_OFFSET, auraVelocity);          
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // Applies scale first, then a half turn about Y, then translation to the relic
            // position, since XNA multiplies row vectors left to right.
            Matrix modelworld = Matrix.CreateScale(Scale) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);
            
            foreach (var mesh in AssetLibrary.heart.Meshes)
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
