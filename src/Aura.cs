/*
 * Sets up a glowing particle effect using the "aura" texture. Up to 500 particles drift slowly
 * with no gravity, grow from about 1.2 to about 4 units, and mix yellow and magenta tints with
 * additive blending.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine;
using TechCraftEngine.Particles;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{

	public class Aura : TechCraftEngine.Particles.ParticleSystem
	{
		public Aura(TechCraftGame game, ContentManager content)
			: base(game, content)
		{
		}


		protected override void InitializeSettings(ParticleSettings settings)
		{
			settings.TextureName = "aura";

			settings.MaxParticles = 500;

			settings.Duration = TimeSpan.FromSeconds(1);

			// A randomness of 1.0 lets each particle's lifetime vary around the one-second
			// Duration instead of all particles fading together.
			settings.DurationRandomness = 1.0f;

			settings.MinHorizontalVelocity = 0.01f;
			settings.MaxHorizontalVelocity = 0.03f;

			settings.MinVerticalVelocity = -0.01f;
			settings.MaxVerticalVelocity = -0.04f;

			settings.Gravity = new Vector3(0f, 0f, 0f);

			settings.MinColor = new Color(255, 255, 0, 64);
			settings.MaxColor = new Color(255, 0, 255, 128);

			settings.MinStartSize = 1.1f;
			settings.MaxStartSize = 1.3f;

			settings.MinEndSize = 3.0f;
			settings.MaxEndSize = 4.4f;

			// Additive blending adds each particle's colour onto what lies behind it, so
			// overlapping particles build up brighter.
			settings.BlendState = BlendState.Additive;
		}
	}
}
