/*
 * Sets up a fire-coloured aura particle effect: it takes the base Aura particle settings, then
 * replaces the particle cap, start and end sizes, and colour range.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine;
using TechCraftEngine.Particles;

namespace AvatarGalaxy
{
    public class FireAura : Aura
    {
        public FireAura(TechCraftGame game, ContentManager content) : base(game, content)
        {
        }

        protected override void InitializeSettings(ParticleSettings settings)
        {
            // The base setup runs first so that the assignments below replace any values it sets
            // for these fields.
            base.InitializeSettings(settings);
            settings.MaxParticles = 600;

            settings.MinStartSize = .5f;
            settings.MaxStartSize = .9f;

            settings.MinEndSize = 1.5f;
            settings.MaxEndSize = 2.4f;

            //Gives some color variation
            settings.MinColor = new Color(255, 0, 0, 64);
            settings.MaxColor = new Color(255, 91, 3, 128);
        }
    }
}
