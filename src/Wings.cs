/*
 * A relic placed at (88, 3.5, 89) and drawn as the wings model at a fifth of its size. Each Update
 * adds one aura particle near the wings with random jitter and velocity, then runs the base pickup
 * check. On pickup it records the wings in progress data, gives them to the controlling player,
 * shows relic screen 1 and then lets the base play the relic sound.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TechCraftEngine;
using TechCraftEngine.WorldEngine;

namespace AvatarGalaxy
{
    public class Wings : Relic
    {
        public Wings()
        {
            Scale = 0.2f;
            Position = new Vector3(88, 3.5f, 89);
        }

        public override void RelicAcquired()
        {
            // Progress is recorded before the player is changed and the screen is shown, and the
            // base call comes last so the sound plays after them.
            GalaxyGame.getInstance().progressData.acquiredWings = true;
            // give player special wings powerup
            GalaxyGame.getInstance().controllingPlayer.SetHasWings();
            
            GalaxyGame.getInstance().ShowRelicScreen(1);
            base.RelicAcquired();
        }

        private Random rnd = new Random();
        private Vector3 auraVelocity = new Vector3(0, 0, 0);
        /// <summary>
        /// Places the aura 0.35 units above the wings' position.
        /// </summary>
        public static Vector3 AURA_OFFSET = new Vector3(0, 0.35f, 0);
        /// <summary>
        /// Static, so every Wings instance writes this same jitter vector.
        /// </summary>
        public static Vector3 auraRandom = new Vector3(0, 0, 0);
        public override void Update(GameTime gameTime)
        {
            // Next(6) returns 0 to 5, so each jitter part is one of -0.3 to 0.2 in steps of 0.1,
            // for example 1 gives -0.2.
            auraRandom.X = (rnd.Next(6) - 3) * 0.1f;
            auraRandom.Y = (rnd.Next(6) - 3) * 0.1f;
            auraRandom.Z = (rnd.Next(6) - 3) * 0.1f;
            // Next(10) returns 0 to 9, so each velocity part is 0 to 0.45 and never negative.
            auraVelocity.X = (rnd.Next(10)) * 0.05f;
            auraVelocity.Y = (rnd.Next(10)) * 0.05f;
            auraVelocity.Z = (rnd.Next(10)) * 0.05f;
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.Aura].
                AddParticle(Position + Wings.AURA_OFFSET + auraRandom, auraVelocity);

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // A Y rotation of 0 is the identity, so the wings are only scaled and then moved to
            // Position.
            Matrix wingsMatrix = Matrix.CreateScale(Scale) *
                                    Matrix.CreateRotationY(0.0f) *
                                    Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);
            foreach (ModelMesh mesh in AssetLibrary.wings.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = wingsMatrix;
                    effect.View = view;
                    effect.Projection = projection;
                }

                mesh.Draw();
            }

            // Calls the base after the model so the debug box is drawn over it in debug mode.
            base.Draw(gameTime, view, projection);
        }
    }
}
