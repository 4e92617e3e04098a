/*
 * Defines a grey brick-debris particle burst. Up to 1500 fragments are thrown outward with random
 * spin, fall under a downward gravity, and last about two seconds with randomised lifetimes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine;
using TechCraftEngine.Particles;


namespace AvatarGalaxy
{

    public class BuildingFragments : TechCraftEngine.Particles.ParticleSystem
    {
        public BuildingFragments(TechCraftGame game, ContentManager content)
            : base(game, content)
        { 
        }


        protected override void InitializeSettings(ParticleSettings settings)
        {
            settings.TextureName = "bricks";

            settings.MaxParticles = 1500;

            settings.Duration = TimeSpan.FromSeconds(2);

            settings.DurationRandomness = 1.0f;

            // Horizontal speed is drawn from 0.5 to 1.0, so fragments scatter sideways at least
            // somewhat.
            settings.MinHorizontalVelocity = 0.5f;
            settings.MaxHorizontalVelocity = 1.0f;

            // Vertical speed is drawn from -1 to 0.5, so most fragments start downward and some
            // start upward.
            settings.MinVerticalVelocity = -1f;
            settings.MaxVerticalVelocity = 0.5f;

            // An EndVelocity of zero slows particles to a stop over their lifetime, while gravity
            // keeps pulling them down.
            settings.EndVelocity = 0.0f;

            settings.MinColor = Color.DarkGray;
            settings.MaxColor = Color.Gray;

            // The negative Y gravity is the only acceleration, pulling fragments straight down.
            settings.Gravity = new Vector3(0.0f, -0.5f, 0.0f);

            // Each fragment spins at a random rate between -2 and 2, in either direction.
            settings.MinRotateSpeed = -2;
            settings.MaxRotateSpeed = 2;

            // Min and max are equal, so every fragment starts at 0.3 and grows to exactly 0.4 with
            // no size variation.
            settings.MinStartSize = .3f;
            settings.MaxStartSize = .3f;

            settings.MinEndSize = .4f;
            settings.MaxEndSize = .4f;
        }
    }
}
