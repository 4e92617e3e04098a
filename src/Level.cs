/*
 * Stores a level's name, the blocks saved for it, and a skybox template id that defaults to 0. The
 * second constructor keeps the given block list as it is.
 */
using System.Collections.Generic;
using TechCraftEngine.WorldEngine;


namespace AvatarGalaxy
{
    public class Level
    {
        public string Name;

        /// <summary>  
        /// Blocks that we created.  
        /// </summary>  
        public List<BlockSavable> Blocks;

        public int skyboxTemplateId = 0;


        public Level()
        {
        }

        public Level(List<BlockSavable> blocks)
        {
            Blocks = blocks;
        }
    }
}
