// Replacement for TechCraftEngine's particle settings: what a particle system's subclass fills in
// from InitializeSettings. Velocities are in units per second, Gravity in units per second
// squared, sizes are the full width of a particle in world units and rotate speeds are radians
// per second.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TechCraftEngine.Particles
{
    public class ParticleSettings
    {
        /// <summary>
        /// Texture asset name, loaded from the content root.
        /// </summary>
        public string TextureName = null;

        public int MaxParticles = 100;

        public TimeSpan Duration = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Each particle lives Duration * (1 + DurationRandomness * r) for a random r in 0..1.
        /// </summary>
        public float DurationRandomness = 0;

        /// <summary>
        /// How much of the velocity given to AddParticle the particle keeps.
        /// </summary>
        public float EmitterVelocitySensitivity = 1;

        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;

        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;

        public Vector3 Gravity = Vector3.Zero;

        /// <summary>
        /// Speed at the end of a particle's life as a fraction of its starting speed.
        /// </summary>
        public float EndVelocity = 1;

        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        public float MinRotateSpeed = 0;
        public float MaxRotateSpeed = 0;

        public float MinStartSize = 1;
        public float MaxStartSize = 1;

        public float MinEndSize = 1;
        public float MaxEndSize = 1;

        public BlendState BlendState = BlendState.NonPremultiplied;
    }
}
