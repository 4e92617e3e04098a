/*
 * Supplies settings for the tread snow particle system: short-lived, semi-transparent snow sprites
 * that spin, grow and drift upward, drawn with additive blending.
 */
using System;
using TechCraftEngine.Particles;
using com.dreamwagon.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    /// <summary>
    /// Particle settings for tread snow.
    /// </summary>
    public class TreadSnow : ParticleSystem
    {
        public TreadSnow(TechCraftEngine.TechCraftGame game, ContentManager content)
            : base(game, content)
        { }
 
        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "snow";
            // At most 500 particles exist at once, each living about 0.7 seconds, with
            // DurationRandomness 1.5 varying that.
            settings.MaxParticles = 500;
            settings.Duration = TimeSpan.FromSeconds(.7f);
            settings.DurationRandomness = 1.5f;
            settings.EmitterVelocitySensitivity = 0.1f;
            settings.MinHorizontalVelocity = -0.03f;
            settings.MaxHorizontalVelocity = 0.03f;

            settings.MinVerticalVelocity = -0.01f;
            settings.MaxVerticalVelocity = -0.05f;

            // Positive Y gravity pushes particles upward over their life.
            settings.Gravity = new Vector3(0.0f, 0.2f, 0);

            // Alpha ranges from 100 to 180 of 255, so particles stay partly transparent.
            settings.MinColor = new Color(255, 255, 255, 100);
            settings.MaxColor = new Color(255, 255, 255, 180);


            settings.MinRotateSpeed = -4.0f;
            settings.MaxRotateSpeed = 4.0f;

            // Particles start at 0.08 to 0.4 and end at 0.6 to 1.1, so each grows as it ages.
            settings.MinStartSize = 0.08f;
            settings.MaxStartSize = .4f;

            settings.MinEndSize = 0.6f;
            settings.MaxEndSize = 1.1f;
            settings.BlendState = BlendState.Additive;
        }
    }
}
