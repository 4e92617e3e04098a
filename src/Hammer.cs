/*
 * A collectible relic placed at a fixed spot in the world. Each frame it adds one particle to the
 * shared Aura particle system near the hammer, with a random jitter and a random velocity. It then
 * draws its model tilted and turned by its yaw. When collected it marks the hammer as acquired in
 * the game's progress data and opens relic screen 0 before running the base relic logic.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarGalaxy
{
    public class Hammer : Relic
    {
        Random rnd = new Random();
        /// <summary>
        /// Fixed offset from the hammer's Position to the point where aura particles are emitted.
        /// </summary>
        public static Vector3 AURA_OFFSET = new Vector3(-0.7f, 0.7f, -0.3f);
        /// <summary>
        /// Static, so all Hammer instances share and overwrite this jitter vector.
        /// </summary>
        public static Vector3 auraRandom = new Vector3(0f, 0f, 0f);
        Vector3 auraVelocity = new Vector3();
        public Hammer() : base()
        {
            this.Scale = 0.25f;
            this.Position = new Vector3(27.0f, 5.0f, 24.0f);
            // Pickup volume given relative to the relic; the base Relic class is what uses
            // collectBoxRef.
            this.collectBoxRef = new Bound3f(-1.5f, 1.0f, -0.5f, 0.0f, -0.5f, 0.5f);
        }

        public override void RelicAcquired()
        {
            // Progress is recorded before the relic screen opens and before the base handler runs.
            GalaxyGame.getInstance().progressData.acquiredHammer = true;
            GalaxyGame.getInstance().ShowRelicScreen(0);

            base.RelicAcquired();

        }
        public override void Update(GameTime gameTime)
        {
            // rnd.Next(6) returns 0 to 5, so after subtracting 3 and scaling, each axis gets -0.3,
            // -0.2, -0.1, 0, 0.1 or 0.2.
            auraRandom.X = ((rnd.Next(6) - 3) *0.1f);
            auraRandom.Y = ((rnd.Next(6) - 3) * 0.1f);
            auraRandom.Z = ((rnd.Next(6) - 3) * 0.1f);

            // rnd.Next(10) returns 0 to 9, so each velocity component ranges from 0 to 0.45 in
            // steps of 0.05 and is never negative.
            auraVelocity.X = (rnd.Next(10) * 0.05f);
            auraVelocity.Y = (rnd.Next(10) * 0.05f);
            auraVelocity.Z = (rnd.Next(10) * 0.05f);

            // The Aura system is taken from the shared list by its ParticleSystemType index. One
            // particle is added every Update call, so the emission rate follows the frame rate.
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.Aura].AddParticle(
                this.Position + AURA_OFFSET + auraRandom, auraVelocity);
            base.Update(gameTime);
        }


        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // Applied left to right: scale the model, turn it half a turn plus the current yaw
            // about Y, tilt it 0.3 radians about Z, then move it to Position.
            Matrix world = Matrix.CreateScale(this.Scale) *
                Matrix.CreateRotationY(MathHelper.Pi + this.Yaw) *
                Matrix.CreateRotationZ(0.3f) *  Matrix.CreateTranslation(this.Position.X, this.Position.Y, this.Position.Z);

            foreach (ModelMesh mesh in AssetLibrary.hammer.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // The lighting and all three matrices are set on every effect of every mesh
                    // before that mesh is drawn.
                    effect.EnableDefaultLighting();
                    effect.World = world;
                    effect.View = view;
                    effect.Projection = projection;
                }

                mesh.Draw();
            }
            base.Draw(gameTime, view, projection);
        }


    }
}
