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
        /// Static and shared by every instance; creating a second manager would add the same keys
        /// again and throw.
        /// </summary>
        public static Dictionary<int, ParticleSystem> particleSystems = new Dictionary<int, ParticleSystem>();
        
        /// <summary>
        /// Keys must stay contiguous from 0, because Update and Draw index by 0..Count-1 rather
        /// than enumerating. Adding 11 before 8 is harmless because lookups are by key.
        /// </summary>
        public ParticleSystemManager()
        {
            particleSystems.Add(0, AssetLibrary.torchFire);
            particleSystems.Add(1, AssetLibrary.fallingStar);
            particleSystems.Add(2, AssetLibrary.aura);
            particleSystems.Add(3, AssetLibrary.auraSmall);
            particleSystems.Add(4, AssetLibrary.auraLarge);
            particleSystems.Add(5, AssetLibrary.iceAura);
            particleSystems.Add(6, AssetLibrary.fireAura);
            particleSystems.Add(7, AssetLibrary.snow);
            particleSystems.Add(11, AssetLibrary.buildingFragments);
            particleSystems.Add(8, AssetLibrary.treadSmoke);
            particleSystems.Add(9, AssetLibrary.treadSnow);
            particleSystems.Add(10, AssetLibrary.wingDust);
            particleSystems.Add(12, AssetLibrary.enemyEther);
            particleSystems.Add(13, AssetLibrary.skullSmoke);
        }

        public void Update(GameTime gameTime, Matrix view, Matrix projection, World blockWorld)
        {
            // With keys 0-13, Count is 14 and i runs 0-13. A gap in the keys would throw
            // KeyNotFoundException.
            for (int i = 0; i < particleSystems.Values.Count; i++)
            {
                particleSystems[i].SetCamera(view, projection);
                particleSystems[i].Update(gameTime);
            }
        }
        public void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            // Systems are drawn in key order, so a lower key is drawn before a higher one.
            for (int i = 0; i < particleSystems.Values.Count; i++)
            {
             
                particleSystems[i].Draw(gameTime);
                
             
            }
        }
    }
}
