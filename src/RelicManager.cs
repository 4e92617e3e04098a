/*
 * Owns one instance of each relic and assigns them to planets. The home world holds the hammer,
 * Cronus the heart and ice orb, Nusku the wings and fire orb, and Antum the tablet. Update and
 * Draw look up the current planet's list on every call and act only on relics that are both active
 * and available.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TechCraftEngine.WorldEngine;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
    public class RelicManager
    {
        public Hammer hammer = new Hammer();
        public Heart heart = new Heart();
        public Tablet tablet = new Tablet();
        public Wings wings = new Wings();
        public IceOrb iceOrb = new IceOrb();
        public FireOrb fireOrb = new FireOrb();
        
        /// <summary>
        /// Keyed by planet type as an int. A planet with no entry makes the lookups in Update and
        /// Draw throw KeyNotFoundException.
        /// </summary>
        public Dictionary<int, List<Relic>> planetRelics= new Dictionary<int,List<Relic>>();

        public RelicManager ()
        {
            List<Relic> homeWorldRelics = new List<Relic>();
            homeWorldRelics.Add(hammer);
            planetRelics.Add((int)PlanetType.HomeWorld,homeWorldRelics);

            List<Relic> cronusRelics = new List<Relic>();
            cronusRelics.Add(heart);
            cronusRelics.Add(iceOrb);
            planetRelics.Add((int)PlanetType.Cronus, cronusRelics);
           
                      
            List<Relic> nuskuRelics = new List<Relic>();
            nuskuRelics.Add(wings);
            nuskuRelics.Add(fireOrb);
            planetRelics.Add((int)PlanetType.Nusku,nuskuRelics);

            List<Relic> antumRelics = new List<Relic>();
            antumRelics.Add(tablet);
            planetRelics.Add((int)PlanetType.Antum, antumRelics);

        }

        public void Update(GameTime gameTime)
        {
            // The planet type is cast to byte before it widens to the int key, so its value must
            // fit in a byte to match the keys added in the constructor.
            List<Relic> r = planetRelics[(byte)GalaxyGame.getInstance().gameManager.currentPlanet.planetType];
            for (int k = 0; k < r.Count; k++)
            {
                // Relics failing either flag stay in the list and are skipped, so they can resume
                // later without being re-added.
                if (r[k].isActive && r[k].isAvailable)
                {
                    r[k].Update(gameTime);
                }
            }
        }

        public void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            List<Relic> r = planetRelics[(byte)GalaxyGame.getInstance().gameManager.currentPlanet.planetType];
            for (int k = 0; k < r.Count; k++)
            {
                if (r[k].isActive && r[k].isAvailable)
                {
                    r[k].Draw(gameTime, view,projection);
                }
            }
        }
     


    }
}
