/*
 * Sets up a particle system of small sparks. There are up to 400 particles, each living about 2
 * seconds with random variation, starting almost still, then drifting upward under positive-Y
 * gravity while they grow and spin. They are drawn with additive blending at partial alpha.
 * InitializeSettings only fills in the settings object passed to it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TechCraftEngine;
using TechCraftEngine.Particles;

namespace AvatarGalaxy
{
    public class WingDust : ParticleSystem
    {
        public WingDust(TechCraftGame game, ContentManager content)
            : base(game, content)
        {

        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "spark";

            settings.MaxParticles = 400;
            settings.Duration = TimeSpan.FromSeconds(2.0);
            settings.DurationRandomness = 1;
            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0;

            settings.MinVerticalVelocity = -0;
            // Both velocity ranges are zero or nearly so, so particles start almost still, and
            // their movement comes from the gravity set below.
            settings.MaxVerticalVelocity = -.0001f;

            settings.MinRotateSpeed = -.8f;
            settings.MaxRotateSpeed = .9f;

            // Gravity points along +Y, so particles rise over their lifetime.
            settings.Gravity = new Vector3(0, .3f, 0);

            // Under additive blending these alpha values of 64 to 128 scale how much each white
            // spark brightens what lies behind it.
            settings.MinColor = new Color(255, 255, 255, 64);
            settings.MaxColor = new Color(255, 255, 255, 128);

            // Particles grow from a start size of 0.1 to 0.3 up to an end size of 0.4 to 0.7.
            settings.MinStartSize = .1f;
            settings.MaxStartSize = .3f;

            settings.MinEndSize = .4f;
            settings.MaxEndSize = .7f;

            // Use additive blending.
            settings.BlendState = BlendState.Additive;
        }
    }
}
