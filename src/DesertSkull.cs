/*
 * A projectile that flies straight at a fixed fraction of the velocity it is given, leaving fire
 * particles as it goes, and is drawn as the skull model. Init sets the position, type id and
 * scaled velocity; each Update then moves it one step and adds one FireAura particle.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using TechCraftEngine.WorldEngine;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    public class DesertSkull : Projectile
    {
        public static Random random = new Random();

        public static float speed = 0.1f;

        public override void Init(GameTime gameTime, Vector3 Position, Vector3 Velocity)
        {
            this.Position = Position;

            Id = (int)ProjectileType.DesertSkull;

            // Scales the given velocity by the shared speed, so (10, 0, 0) becomes (1, 0, 0) per
            // Update; changing speed only affects skulls set up after the change.
            this.Velocity = Velocity * speed;
        }


        public override void Update(GameTime gameTime, Matrix view, Matrix projection, World blockWorld)
        {
            // Moves by a fixed step per call, with no gravity or drag, so travel depends on how
            // often Update runs.
            Position += Velocity;
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.FireAura].AddParticle(Position, Vector3.Zero);
            UpdateBounds();
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            Model model = AssetLibrary.Skull;

            Matrix scale = Matrix.CreateScale(SkullItem.SCALE);

            // Model transform.
            Matrix transform = Matrix.CreateTranslation(Position);

            // Draw model
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    // The model is scaled before it is translated, so it grows about its own
                    // origin rather than about the world origin.
                    effect.World = scale * transform; //world matrix;
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
        }

    }
}
