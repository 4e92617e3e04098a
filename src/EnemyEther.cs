/*
 * Sets up a glowing particle effect of up to 800 additively blended particles that drift slowly in
 * any direction without gravity and swell as they age; the base particle system receives these
 * values through this override.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine;
using TechCraftEngine.Particles;

namespace AvatarGalaxy
{
    public class EnemyEther : ParticleSystem
    {
        public EnemyEther(TechCraftGame game, ContentManager content)
            : base(game, content)
        {
        }
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "aura";
            settings.MaxParticles = 800;

            settings.Duration = TimeSpan.FromSeconds(1);
            settings.DurationRandomness = 1.0f;
            // Horizontal and vertical ranges are symmetric around zero, so each particle drifts in
            // a random direction at speeds of at most .12.
            settings.MinHorizontalVelocity = -.12f;
            settings.MaxHorizontalVelocity = .12f;

            settings.MinVerticalVelocity = -.12f;
            settings.MaxVerticalVelocity = .12f;

            // No gravity
            settings.Gravity = new Vector3(0, 0f, 0);

          // The tints span yellow to cyan and are both partly transparent, with alpha 110 to 128.
          settings.MinColor = new Color(255, 255, 0,110);
          settings.MaxColor = new Color(0, 255, 238,128);

            settings.MinStartSize = 1.1f;
            settings.MaxStartSize = 1.3f;

            // End sizes are about four times the start sizes, so a particle grows from roughly 1.2
            // to roughly 4.5.
            settings.MinEndSize = 4f;
            settings.MaxEndSize = 5;

            // Additive blending makes overlapping particles brighter.
            settings.BlendState = BlendState.Additive;
        }
    }
}
