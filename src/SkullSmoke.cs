/*
 * Defines a short-lived smoke particle effect using the "smoke" texture. Up to 500 particles last
 * about 0.6 seconds with widely varying lifetimes. They pick up a little of the emitter's motion,
 * spin randomly, drift very slowly, and grow from tiny puffs to several times their start size.
 */
using System;
using com.obmefen.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TechCraftEngine;
using TechCraftEngine.Particles;
namespace AvatarGalaxy
{
    public class SkullSmoke : TechCraftEngine.Particles.ParticleSystem
    {
        public SkullSmoke(TechCraftGame game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "smoke";

            settings.MaxParticles = 500;

            settings.Duration = TimeSpan.FromSeconds(.6);

            // A randomness of 1.5 makes lifetimes vary more widely than the 1.0 used in the aura
            // and fragment effects.
            settings.DurationRandomness = 1.5f;

            // A sensitivity of 0.1 carries a tenth of the emitter's velocity into each particle.
            settings.EmitterVelocitySensitivity = 0.1f;

            settings.MinHorizontalVelocity = 0.0f;
            settings.MaxHorizontalVelocity = 0.02f;

            // Vertical speed runs from -0.02 to 0.02, so the smoke drifts only slightly up or
            // down.
            settings.MinVerticalVelocity = -.02f;
            settings.MaxVerticalVelocity = .02f;

            // The colour is picked between an opaque green and a half-transparent white.
            settings.MinColor = new Color(67, 190, 80, 255);
            settings.MaxColor = new Color(255, 255, 255, 128);

            settings.MinRotateSpeed = -4;
            settings.MaxRotateSpeed = 4;

            // Particles start between 0.05 and 0.1 in size and end between 0.2 and 0.4, so each
            // one grows by roughly two to eight times.
            settings.MinStartSize = .05f;
            settings.MaxStartSize = .1f;

            settings.MinEndSize = .2f;
            settings.MaxEndSize = .4f;
        }
    }
}
