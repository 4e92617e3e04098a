using TechCraftEngine;
using TechCraftEngine.Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    /// <summary>
    /// Particle system for falling snow.
    /// </summary>
    public class Snow : ParticleSystem // Must extend ParticleSystem class
    {
        public Snow(TechCraftGame game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
			// Name of the image asset
            settings.TextureName = "snowflake";
            // Maximum number of particles (size of buffer storage)
            settings.MaxParticles = 1000;
            // Particle should live for how many seconds
            settings.Duration = System.TimeSpan.FromSeconds(4);
            // Randomness of the particle lifetime
            settings.DurationRandomness = 0;
            // Minimum and maximum horizontal velocity
            settings.MinHorizontalVelocity = -0.1f;
            settings.MaxHorizontalVelocity = 0.1f;
            // Minimum and maximum vertical velocity
            settings.MinVerticalVelocity = -0.1f;
            // Falls between 0.1 and 0.5 downward with no gravity set here, so fall speed stays
            // steady.
            settings.MaxVerticalVelocity = -0.5f;

			// The minimum spin is set above the maximum.
			settings.MaxRotateSpeed = 0.01f;
	        settings.MinRotateSpeed = 0.05f;
			
			/*min/max start/end size of particle determines "fade" effect*/
			settings.MinStartSize = 0.2f;
			// Start and end sizes are equal, so flakes keep one size for their whole life.
			settings.MaxStartSize = 0.2f;
			
			settings.MinEndSize = 0.2f;
			settings.MaxEndSize = 0.2f;
			
			// Additive blending makes overlapping flakes brighten.
			settings.BlendState = BlendState.Additive;
        }
    }
}
