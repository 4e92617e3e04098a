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
        /// Entries are keyed by the planet type as an int. Each relic object is a single instance
        /// stored in exactly one planet's list.
        /// </summary>
        public Dictionary<int, List<Relic>> planetRelics= new Dictionary<int,List<Relic>>();

        public RelicManager ()
        {
            List<Relic> ee = new List<Relic>();
            ee.Add(hammer);
            planetRelics.Add((int)PlanetType.HomeWorld,ee);

            List<Relic> ff = new List<Relic>();
            ff.Add(heart);
            ff.Add(iceOrb);
            planetRelics.Add((int)PlanetType.Cronus, ff);
           
                      
            List<Relic> gg = new List<Relic>();
            gg.Add(wings);
            gg.Add(fireOrb);
            planetRelics.Add((int)PlanetType.Nusku,gg);

            List<Relic> hh = new List<Relic>();
            hh.Add(tablet);
            planetRelics.Add((int)PlanetType.Antum, hh);

        }

        public void Update(GameTime gameTime)
        {
            // The byte key widens to int for the lookup. A planet type with no entry in the
            // constructor throws KeyNotFoundException.
            List<Relic> r = planetRelics[(byte)GalaxyGame.getInstance().gameManager.currentPlanet.planetType];
            for (int k = 0; k < r.Count; k++)
            {
                // Only relics that are both active and available are updated. The same rule is
                // used in Draw.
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
