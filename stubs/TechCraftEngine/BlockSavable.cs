// Replacement for TechCraftEngine's saved block: read as content (List<BlockSavable>) and
// written with XmlSerializer into the save file.
using Microsoft.Xna.Framework;

namespace TechCraftEngine.WorldEngine
{
    public class BlockSavable
    {
        public Vector3 Position;
        public int BlockTypeSimple;
    }
}
