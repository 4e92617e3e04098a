/*
 * Sets up a particle system of additive glow sprites. Up to 200 are alive at once, each living
 * about half a second. They drift sideways at random between -0.2 and 0.2, move at a fixed
 * vertical velocity of -0.5 with no gravity, and grow from a start size of 2 to 2.5 to an end size
 * of 3.5 to 6.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TechCraftEngine;
using TechCraftEngine.Particles;

namespace AvatarGalaxy {
    public class AuraLarge : ParticleSystem {
        public AuraLarge(TechCraftGame game, ContentManager content)
            : base(game, content) {
        }

        protected override void InitializeSettings(ParticleSettings settings) {
            settings.TextureName = "aura";
            settings.MaxParticles = 200;
            settings.Duration = TimeSpan.FromSeconds(0.5);
            settings.DurationRandomness = 1;

            settings.MinHorizontalVelocity = -0.2f;
            settings.MaxHorizontalVelocity = 0.2f;
            settings.MinVerticalVelocity = -0.5f;
            settings.MaxVerticalVelocity = -0.5f;

            settings.Gravity = new Vector3(0, 0, 0);

            // Particle colors fall between yellow at quarter alpha and magenta at half alpha.
            settings.MinColor = new Color(255, 255, 0, 64);
            settings.MaxColor = new Color(255, 0, 255, 128);

            settings.MinStartSize = 2;
            settings.MaxStartSize = 2.5f;
            settings.MinEndSize = 3.5f;
            settings.MaxEndSize = 6;

            // With additive blending, overlapping particles add their colors instead of covering
            // one another.
            settings.BlendState = BlendState.Additive;
        }
    }
}
