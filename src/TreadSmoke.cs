/*
 * Smoke particle system that only supplies settings, through its InitializeSettings override: a
 * smoke texture, at most 500 particles, a 0.6-second duration with randomness, and small
 * horizontal and vertical velocities.
 */
using TechCraftEngine.Particles;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace AvatarGalaxy
{
	/// <summary>
	/// Tread smoke particle system.
	/// </summary>
	public class TreadSmoke : ParticleSystem
	{
		public TreadSmoke(TechCraftEngine.TechCraftGame game, ContentManager content) :
		base(game, content)
		{
		}


		/// <summary>
		/// Set the paraticle system settings.
		/// </summary>
		/// <param name="settings">ParticleSettings</param>
		protected override void InitializeSettings(ParticleSettings settings)
		{
			settings.TextureName = "smoke";

			settings.MaxParticles = 500;

			settings.Duration = System.TimeSpan.FromSeconds (.6);

			settings.DurationRandomness = 1.5f;
			settings.EmitterVelocitySensitivity = 0.1f;
			settings.MinHorizontalVelocity = 0;
			settings.MaxHorizontalVelocity = 1;

			settings.MinVerticalVelocity = -1;
			settings.MaxVerticalVelocity = 1;

			// White in both bounds, so only alpha varies, from 255 down to 128; sizes grow from
			// 0.1 to 0.5 at the start to 0.7 to 1 at the end.
			settings.MinColor = new Color (255, 255, 255, 255);
			settings.MaxColor = new Color (255, 255, 255, 128);

			settings.MinRotateSpeed = -4;
			settings.MaxRotateSpeed = 4;

			settings.MinStartSize = 0.1f;
			settings.MaxStartSize = 0.5f; 

			settings.MinEndSize = 0.7f;
			settings.MaxEndSize = 1; 
        }
    }
}
