using TechCraftEngine;
using TechCraftEngine.Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    /// <summary>
    /// Particle system for torch fire.
    /// </summary>
    public class TorchFire : ParticleSystem // Must extend ParticleSystem class
    {
        public TorchFire(TechCraftGame game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
			// Name of the image asset
            settings.TextureName = "fire";
            // Maximum number of particles (size of buffer storage)
            settings.MaxParticles = 600;
            // Particle should live for how many seconds
            settings.Duration = System.TimeSpan.FromSeconds(2);
            // Randomness of the particle lifetime
            settings.DurationRandomness = 1;
            // Minimum and maximum horizontal velocity
            settings.MinHorizontalVelocity = 0.01f;
            // Horizontal drift is small, 0.01 to 0.03, so the flame stays near the torch.
            settings.MaxHorizontalVelocity = 0.03f;
            // Minimum and maximum vertical velocity
            settings.MinVerticalVelocity = -0.01f;
            // Vertical start is slightly downward, but the upward gravity of 1 soon lifts the
            // particles.
            settings.MaxVerticalVelocity = -0.04f;
            // Acceleration affecting all particles
            settings.Gravity = new Vector3(0, 1, 0);
			
			/*min/max color of particle*/
			settings.MinColor = new Color(255, 255, 255, 64);
			// Alpha 64 to 128 keeps each particle faint, and additive blending brightens
			// overlapping flames.
			settings.MaxColor = new Color(255, 255, 255, 128);
			
			/*min/max start/end size of particle determines "fade" effect*/
			settings.MinStartSize = 0.1f;
			settings.MaxStartSize = 0.3f;
			
			// End size is larger than start size, so particles swell as they rise and fade.
			settings.MinEndSize = 1.1f;
			settings.MaxEndSize = 2f;
			
			settings.BlendState = BlendState.Additive;
        }
    }
}
