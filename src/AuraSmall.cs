/*
 * Keeps every Aura setting except the particle cap, which drops to 200, and the start and end
 * sizes, which are roughly halved.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine;
using TechCraftEngine.Particles;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public class AuraSmall : Aura
    {
        public AuraSmall(TechCraftGame game, ContentManager content)
            : base(game, content)
        {
        }


        protected override void InitializeSettings(ParticleSettings settings)
        {
            // The base call has to come first, so these assignments replace the Aura values
            // instead of being overwritten by them.
            base.InitializeSettings(settings);

            settings.MaxParticles = 200;
            settings.MinStartSize = 0.5f;
            settings.MaxStartSize = 0.9f;

            settings.MinEndSize = 1.5f;
            settings.MaxEndSize = 2.4f;
        }
    }
}
