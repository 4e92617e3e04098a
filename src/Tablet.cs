/*
 * A relic at a fixed position. When acquired, it marks the tablet as acquired in progress data and
 * shows relic screen 5. Every update it emits one aura particle around itself, and it draws its
 * model scaled down and turned half a turn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using com.dreamwagon.axe;
using TechCraftEngine.Particles;

namespace AvatarGalaxy {
    public class Tablet : Relic {
        public static Vector3 AURA_OFFSET = new Vector3(0, -0.2f, -0.3f);
        Random rnd = new Random();
        Vector3 auraVelocity = new Vector3();
        public Vector3 auraRandom = new Vector3(0, 0, 0);
        
        public Tablet() {
            Scale = 0.2f;
            Position = new Vector3(70, 33.5f, 95);
        }

        public override void RelicAcquired() {
            GalaxyGame.getInstance().progressData.acquiredTablet = true;
            GalaxyGame.getInstance().ShowRelicScreen(5);
            base.RelicAcquired();
        }

        public override void Update(GameTime gameTime) {
            // rnd.Next(10) returns 0 to 9, so each offset component lies between -0.5 and 0.4 in
            // steps of 0.1.
            auraRandom.X = (rnd.Next(10) - 5) * 0.1f;
            auraRandom.Y = (rnd.Next(10) - 5) * 0.1f;
            auraRandom.Z = (rnd.Next(10) - 5) * 0.1f;

            // Velocity components range from 0 to 0.45 and are never negative, so particles drift
            // toward positive X, Y and Z.
            auraVelocity.X = rnd.Next(10) * 0.05f;
            auraVelocity.Y = rnd.Next(10) * 0.05f;
            auraVelocity.Z = rnd.Next(10) * 0.05f;
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.Aura].AddParticle(this.Position + AURA_OFFSET + auraRandom, auraVelocity);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection) {
            // Applies scale first, then a half turn about Y, then translation, because XNA applies
            // the leftmost matrix first.
            Matrix worldMatrix = Matrix.CreateScale(Scale) * Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);

            foreach (ModelMesh mesh in AssetLibrary.tablet.Meshes) {
                // The cast to BasicEffect throws if any mesh uses another effect type.
                foreach (BasicEffect effect in mesh.Effects) {
                    effect.EnableDefaultLighting();
                    effect.World = worldMatrix;
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
            base.Draw(gameTime, view, projection);
        }
    }
}
