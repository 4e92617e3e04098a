/*
 * Sets up an ice-colored Aura particle effect. The constructor only passes its arguments to the
 * base class. InitializeSettings takes the base settings and then replaces the particle cap, the
 * color range and the start and end size ranges.
 */
using TechCraftEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine.Particles;

namespace AvatarGalaxy
{
    public class IceAura : Aura
    {
        public IceAura(TechCraftGame game, ContentManager content)
            : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            // The base runs first so that the assignments below overwrite any values it sets for
            // the same fields.
            base.InitializeSettings(settings);

            // Particle count, start color and end colors
            settings.MaxParticles = 600;

            settings.MinColor = new Color(0, 215, 255, 64);
            settings.MaxColor = new Color(0, 0, 255, 128);
            settings.MinStartSize = 0.5f;
            settings.MaxStartSize = 0.9f;
            settings.MinEndSize = 1.5f;
            settings.MaxEndSize = 2.4f;
        }
    }
}
