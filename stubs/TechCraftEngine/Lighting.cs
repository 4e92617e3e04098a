// Replacement for TechCraftEngine's world lighting: sunlight from straight above. A cell is lit
// when no block stands above it in its column; faces looking into unlit cells are drawn darker.
namespace TechCraftEngine.WorldEngine
{
    public class Lighting
    {
        private const float ShadowLight = 0.55f;

        private World world;
        // For each column, one above its highest block (0 for an empty column).
        private int[,] skyHeight = new int[World.SizeX, World.SizeZ];

        public Lighting(World world)
        {
            this.world = world;
        }

        /// <summary>
        /// Works out the sunlight of every column from the blocks now in the world.
        /// </summary>
        public void Initialize()
        {
            for (int x = 0; x < World.SizeX; x++)
            {
                for (int z = 0; z < World.SizeZ; z++)
                {
                    int height = 0;
                    for (int y = World.SizeY - 1; y >= 0; y--)
                    {
                        if (world.BlockAt(x, y, z) != BlockType.Air)
                        {
                            height = y + 1;
                            break;
                        }
                    }
                    skyHeight[x, z] = height;
                }
            }
            world.LightingChanged();
        }

        internal void BlockAdded(int x, int y, int z)
        {
            if (y + 1 > skyHeight[x, z])
            {
                skyHeight[x, z] = y + 1;
            }
        }

        /// <summary>
        /// Brightness of the cell (x, y, z): 1 under the open sky, less in shadow.
        /// </summary>
        internal float Light(int x, int y, int z)
        {
            if (x < 0 || x >= World.SizeX || z < 0 || z >= World.SizeZ)
            {
                return 1f;
            }
            return y >= skyHeight[x, z] ? 1f : ShadowLight;
        }
    }
}
