/*
 * A particle system that only overrides its settings: up to 600 additive, semi-transparent
 * particles using the "fire" texture. They live about 0.65 seconds, drift slightly, sink under
 * weak gravity, spin and shrink.
 */
using TechCraftEngine.Particles;
using TechCraftEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public class FallingStar : ParticleSystem
    {
        public FallingStar(TechCraftGame game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "fire";
            settings.MaxParticles = 600;
            settings.Duration = System.TimeSpan.FromSeconds(.65);
            settings.DurationRandomness = 1;

            // The horizontal and vertical velocity ranges are both skewed upward and outward, from
            // -0.03 to 0.06.
            settings.MinHorizontalVelocity = -.03f;
            settings.MaxHorizontalVelocity = .06f;

            settings.MinVerticalVelocity = -.03f;
            settings.MaxVerticalVelocity = .06f;

            settings.Gravity = new Vector3(0, -.01f, 0);

            // Alpha ranges from 64 to 128 out of 255, so under additive blending each particle
            // adds at most about half its colour.
            settings.MinColor = new Color(255, 255, 255, 64);
            settings.MaxColor = new Color(255, 255, 255, 128);

            // The end size is a tenth of the start size, for example 3 shrinking to 0.3.
            settings.MinStartSize = 3f;
            settings.MaxStartSize = 5f;

            settings.MinEndSize = .3f;
            settings.MaxEndSize = .5f;

            settings.MinRotateSpeed = -4;
            settings.MaxRotateSpeed = 4;

            settings.BlendState = BlendState.Additive;
        }
    }
}
