/*
 * Holds one saved game as four separate BlockSavable lists and a savePending flag. Each list
 * starts empty rather than null, and the flag starts false.
 */
using System.Collections.Generic;
using TechCraftEngine.WorldEngine;

namespace AvatarGalaxy
{
    /// <summary>
    /// Data structure that represents the saved game
    /// </summary>
    public class LevelSaveData
    {
        public bool savePending = false;
        public List<BlockSavable> homeBlocks = new List<BlockSavable>();
        public List<BlockSavable> cronusBlocks = new List<BlockSavable>();
        public List<BlockSavable> nuskuBlocks = new List<BlockSavable>();
        public List<BlockSavable> antumBlocks = new List<BlockSavable>();
    }
}
