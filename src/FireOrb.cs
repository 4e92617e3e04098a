/*
 * Represents a collectible relic placed at a fixed world position. It emits one aura particle on
 * every Update and draws its model with default lighting. Once collected, it records the pickup in
 * progress data and shows relic screen 4 before the base relic handling runs.
 */
namespace AvatarGalaxy {
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System;
    
    
    public class FireOrb : Relic {
        
        /// <summary>
        /// One generator per orb is created in the constructor and reused for the per-frame jitter
        /// and velocity.
        /// </summary>
        private Random rnd;
        
        private Vector3 auraVelocity;
        
        /// <summary>
        /// Holds the per-frame position jitter added to the aura spawn point; it is recomputed on
        /// every Update.
        /// </summary>
        public Vector3 auraRandom;
        
        /// <summary>
        /// This offset is static and mutable, so a change to it affects every orb.
        /// </summary>
        public static Vector3 AURA_OFFSET = new Vector3(0f, 0.1f, 0f);
        
        public FireOrb() {
            this.rnd = new Random();
            this.auraVelocity = new Vector3(0f, 0f, 0f);
            this.auraRandom = new Vector3(0f, 0f, 0f);
            this.Scale = 0.15f;
            this.Position = new Vector3(23f, 3.4f, 78f);
        }
        
        public override void RelicAcquired() {
            // The acquired flag is set before the relic screen is shown.
            GalaxyGame.getInstance().progressData.acquiredFireOrb = true;
            GalaxyGame.getInstance().ShowRelicScreen(4);
            base.RelicAcquired();
        }
        
        public override void Update(GameTime gameTime) {
            // Next(4) gives 0 to 3, so after subtracting 2 and scaling, each axis gets -0.2, -0.1,
            // 0 or 0.1.
            this.auraRandom.X = (this.rnd.Next(4) - 2) * 0.1f;
            this.auraRandom.Y = (this.rnd.Next(4) - 2) * 0.1f;
            this.auraRandom.Z = (this.rnd.Next(4) - 2) * 0.1f;
            // Next(10) gives 0 to 9, so each velocity component ranges from 0 to 0.045 and is
            // never negative.
            this.auraVelocity.X = this.rnd.Next(10) * 0.005f;
            this.auraVelocity.Y = this.rnd.Next(10) * 0.005f;
            this.auraVelocity.Z = this.rnd.Next(10) * 0.005f;
            // One aura particle is spawned per call at Position + (0, 0.1, 0) + jitter.
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.Aura].AddParticle((this.Position + (FireOrb.AURA_OFFSET + this.auraRandom)), this.auraVelocity);
            base.Update(gameTime);
        }
        
        public override void Draw(GameTime gameTime, Matrix view, Matrix projection) {
            // With XNA's row-vector order, the model is scaled first, then turned half a
            // revolution about Y, then moved to Position.
            Matrix worldMatrix = (Matrix.CreateScale(this.Scale) * (Matrix.CreateRotationY(MathHelper.Pi) * Matrix.CreateTranslation(this.Position.X, this.Position.Y, this.Position.Z)));
            for (int i = 0; (i < AssetLibrary.fireOrb.Meshes.Count); i = (i + 1)) {
                ModelMesh mesh = AssetLibrary.fireOrb.Meshes[i];
                foreach (BasicEffect effect in mesh.Effects) {
                    // Lighting and all three matrices are set on every effect each frame, because
                    // the model's shared effects may be drawn elsewhere with other values.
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
