/*
 * Keeps a static map from particle system type to a shared particle system instance, filled by the
 * constructor, and drives the registered systems' per-frame camera update, simulation and drawing.
 * Items such as the hammer add particles straight into the map, so the manager must be constructed
 * before they draw, or their lookup throws.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TechCraftEngine.WorldEngine;
using TechCraftEngine.Particles;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public  class ParticleSystemManager
    {
        /// <summary>
        /// Static, so a second construction calls Add with keys already present and throws an
        /// ArgumentException.
        /// </summary>
        public static Dictionary<int, ParticleSystem> particleSystems = new Dictionary<int, ParticleSystem>();
        
        public ParticleSystemManager()
        {
            particleSystems.Add((int)ParticleSystemType.TorchFire, AssetLibrary.torchFire);
            particleSystems.Add((int)ParticleSystemType.FallingStar, AssetLibrary.fallingStar);
            particleSystems.Add((int)ParticleSystemType.Aura, AssetLibrary.aura);
            particleSystems.Add((int)ParticleSystemType.AuraSmall, AssetLibrary.auraSmall);
            particleSystems.Add((int)ParticleSystemType.AuraLarge, AssetLibrary.auraLarge);
            particleSystems.Add((int)ParticleSystemType.IceAura, AssetLibrary.iceAura);
            particleSystems.Add((int)ParticleSystemType.FireAura, AssetLibrary.fireAura);
            particleSystems.Add((int)ParticleSystemType.Snow, AssetLibrary.snow);
            particleSystems.Add((int)ParticleSystemType.BuildFragments, AssetLibrary.buildingFragments);
            particleSystems.Add((int)ParticleSystemType.TreadSmoke, AssetLibrary.treadSmoke);
            particleSystems.Add((int)ParticleSystemType.TreadSnow, AssetLibrary.treadSnow);
            particleSystems.Add((int)ParticleSystemType.WingDust, AssetLibrary.wingDust);
            particleSystems.Add((int)ParticleSystemType.EnemyEther, AssetLibrary.enemyEther);
            particleSystems.Add((int)ParticleSystemType.SkullSmoke, AssetLibrary.skullSmoke);
        }

        public void Update(GameTime gameTime, Matrix view, Matrix projection, World blockWorld)
        {
            // Looks up keys 0 through Count minus 1, so it reaches each system only while the type
            // values used as keys run contiguously from zero.
            for (int i = 0; i < particleSystems.Values.Count; i++)
            {
                particleSystems[i].SetCamera(view, projection);
                particleSystems[i].Update(gameTime);
            }
        }
        public void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // Passes no matrices; each system draws with the camera set by SetCamera in the
            // preceding Update call.
            for (int i = 0; i < particleSystems.Values.Count; i++)
            {
             
                particleSystems[i].Draw(gameTime);
                
             
            }
        }
    }
}
