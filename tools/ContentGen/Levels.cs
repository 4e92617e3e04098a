// Stand-in for the planets' level data (Planets/home, cronus, nusku, antum): block lists built in code, written as .xnb.
using System;
using System.Collections.Generic;

static class Levels
{
    /// <summary>
    /// The list is read by ListReader, each element (a class, so preceded by its reader index) by
    /// ReflectiveReader, which reads the fields Position (Vector3Reader) and BlockTypeSimple
    /// (Int32Reader) in that order; all four readers must be listed for it to find them.
    /// </summary>
    static readonly string[] Readers =
    {
        "Microsoft.Xna.Framework.Content.ListReader`1[[TechCraftEngine.WorldEngine.BlockSavable, Stubs]]",
        "Microsoft.Xna.Framework.Content.ReflectiveReader`1[[TechCraftEngine.WorldEngine.BlockSavable, Stubs]]",
        "Microsoft.Xna.Framework.Content.Vector3Reader",
        "Microsoft.Xna.Framework.Content.Int32Reader"
    };

    const int SimpleBuild = 1;

    public static void Write(string contentDir)
    {
        Save(contentDir, "Planets/home", Home());
        Save(contentDir, "Planets/cronus", Cronus());
        Save(contentDir, "Planets/nusku", Nusku());
        Save(contentDir, "Planets/antum", Antum());
    }

    static void Save(string contentDir, string assetName, Map map)
    {
        List<int[]> blocks = map.Blocks();
        Xnb.Write(contentDir, assetName, Readers, w =>
        {
            w.Write(blocks.Count);
            foreach (int[] b in blocks)
            {
                w.Write7BitEncodedInt(2);
                w.Write((float)b[0]);
                w.Write((float)b[1]);
                w.Write((float)b[2]);
                w.Write(SimpleBuild);
            }
        });
    }

    /// <summary>
    /// Home. Ground at feet height 10; the player's first spawn (30,10,30) and the start
    /// positions stand on it. Becky and the hammer are in a pit at 4. The laptop's tower: stairs
    /// at x 46-48 climb along +z from the ground to feet 15 (z 20-22), then z 23 is missing and the
    /// stairs go on at feet 18 (z 24) up to 24 (z 30). Standing at z 21 the player builds
    /// (47,15,22) and (47,16,23), both inside the stairs' building bound, and climbs on. From the
    /// top a walkway at feet 24 (x 51-53, z 20-42) leads to the laptop's platform at 25.
    /// </summary>
    static Map Home()
    {
        Map m = new Map(0, 0, 95, 124, 10);
        m.Hill(8, 45, 10, 47, 13);      // Riley
        m.Hill(16, 35, 16, 35, 11);
        m.Hill(15, 48, 23, 48, 11);
        m.Hill(74, 101, 76, 103, 13);   // the Queen
        m.Hill(43, 107, 45, 110, 18);
        m.Hill(58, 75, 60, 86, 12);
        m.Hill(70, 27, 72, 28, 11);
        m.Hill(74, 27, 78, 28, 12);
        m.Hill(80, 27, 82, 28, 11);
        m.Hill(81, 29, 81, 29, 12);
        m.Hill(77, 15, 78, 16, 13);
        m.Pit(8, 21, 27, 24, 4);        // Becky's cave and the hammer
        m.Pit(6, 16, 6, 16, 5);
        m.Pit(5, 11, 5, 11, 8);
        m.Pit(52, 117, 53, 118, 8);
        m.Pit(84, 71, 86, 71, 8);
        m.Pit(82, 78, 82, 78, 7);
        m.Pit(56, 91, 58, 104, 7);
        m.Flat(73, 9, 74, 12, 4);
        m.StepsX(67, 72, 10, 11, 10, -1);
        m.Ground();

        m.Box(27, 3, 24, 27, 4, 24);    // the hammer's stand

        // Stairs up to feet 15, then the gap at z 23, then on from 18 to 24.
        for (int z = 16; z <= 19; z++)
        {
            m.Box(46, 8, z, 48, z - 6, z);
        }
        m.Box(46, 8, 20, 48, 14, 22);
        for (int z = 24; z <= 30; z++)
        {
            m.Box(46, 8, z, 48, z - 7, z);
        }
        m.Box(49, 22, 30, 50, 23, 32);  // landing
        m.Box(51, 22, 20, 53, 23, 42);  // walkway
        m.Box(54, 22, 20, 56, 23, 22);  // lookout, up to feet 26
        m.Box(57, 22, 20, 57, 24, 21);
        m.Box(58, 22, 20, 59, 25, 21);
        m.Box(48, 22, 39, 57, 23, 42);  // terrace at 24
        m.Box(48, 8, 43, 57, 24, 48);   // the laptop's platform at 25
        m.Box(48, 24, 39, 48, 26, 39);  // torch posts
        m.Box(57, 24, 39, 57, 26, 39);
        m.Box(48, 25, 47, 48, 26, 47);
        m.Box(57, 25, 47, 57, 26, 47);
        return m;
    }

    /// <summary>
    /// Cronus. Ground at 10. The penguins' plateau at 19 (x 43-46, z 64-67, stairs down along +z
    /// at x 44-46) has a step at 20 on (46,64); from it the player builds bridge1 at y 20 east
    /// along z 65 to x 66, then bridge2 north along x 66 to z 99 and over to the Ice Orb's
    /// island (x 69-72, z 96-101, feet 21).
    /// </summary>
    static Map Cronus()
    {
        Map m = new Map(0, 0, 79, 104, 10);
        m.Hill(17, 47, 23, 49, 11);
        m.Hill(15, 59, 23, 61, 13);
        m.Hill(23, 66, 27, 66, 11);
        m.Hill(14, 72, 14, 72, 11);
        m.Hill(12, 74, 12, 74, 11);
        m.Hill(12, 76, 12, 78, 12);
        m.Hill(15, 80, 15, 80, 13);
        m.Hill(11, 86, 11, 86, 13);
        m.Hill(16, 84, 18, 86, 14);
        m.Hill(67, 38, 69, 40, 12);
        m.Hill(42, 29, 42, 29, 11);
        m.Flat(30, 43, 40, 45, 3);      // trench, steps up at its west end
        m.StepsX(23, 29, 43, 45, 10, -1);
        m.Flat(46, 41, 51, 47, 5);      // central pit
        m.StepsZ(47, 49, 36, 40, 10, -1);
        m.Flat(29, 64, 32, 67, 5);      // the heart's pit
        m.StepsZ(29, 31, 68, 72, 6, 1);
        m.Flat(43, 64, 46, 67, 19);     // plateau
        m.Flat(46, 64, 46, 64, 20);
        m.StepsZ(44, 46, 68, 76, 18, -1);
        m.Flat(69, 96, 72, 101, 21);    // the Ice Orb's island
        m.Ground();

        m.Box(39, 8, 43, 41, 9, 45);    // the x 40 path crosses the trench
        return m;
    }

    /// <summary>
    /// Nusku. Ground at 10, basins at 3 (the Fire Orb's, x 10-25, z 60-78, and the east one with
    /// the wings, x 60-92, z 52-92). A tower at feet 31 (x 46-55, z 12-16, stairs down along +z
    /// at x 53-55) ends at b2; the player builds b2 at y 30 along z 14 from x 45 to 31 to reach a
    /// platform at 31 (x 14-30, z 12-15), then b1 at y 28 along x 14-15 from z 16 to 40.
    /// </summary>
    static Map Nusku()
    {
        Map m = new Map(0, 0, 95, 95, 10);
        m.Hill(50, 27, 52, 29, 11);
        m.Hill(49, 44, 51, 46, 12);
        m.Hill(38, 73, 38, 73, 11);
        m.Hill(32, 76, 32, 76, 12);
        m.Hill(21, 79, 23, 80, 12);
        m.Flat(10, 60, 25, 78, 3);      // the Fire Orb's basin
        m.StepsX(26, 32, 66, 68, 4, 1);
        m.Flat(60, 52, 92, 92, 3);      // east basin
        m.Flat(61, 46, 65, 50, 5);
        m.Flat(61, 51, 65, 51, 4);
        m.StepsX(60, 66, 84, 86, 9, -1);
        m.Flat(46, 12, 55, 16, 31);     // tower
        m.StepsZ(53, 55, 17, 36, 30, -1);
        m.Flat(14, 12, 30, 15, 31);     // platform between b2 and b1
        m.Flat(17, 37, 19, 40, 19);     // lookout under b1, stairs down along +z
        m.StepsZ(14, 16, 40, 47, 18, -1);
        m.Ground();

        m.Box(60, 9, 62, 79, 10, 64);   // bridge over the east basin at feet 11
        return m;
    }

    /// <summary>
    /// Antum. Ground at 10. A tower at feet 31 (x 69-72, z 27-35, stairs down along -z at x
    /// 69-71) ends where the building bound begins; the player builds at y 31 along x 70 from z
    /// 36 to 70 and steps up on to the pier at 33 (x 68-72, z 71-97) that holds the Tablet.
    /// </summary>
    static Map Antum()
    {
        Map m = new Map(0, 0, 95, 104, 10);
        m.Hill(21, 31, 21, 31, 12);
        m.Hill(8, 43, 10, 46, 13);
        m.Hill(12, 45, 12, 47, 12);
        m.Hill(20, 48, 20, 48, 11);
        m.Hill(22, 59, 22, 59, 15);
        m.Hill(17, 23, 25, 23, 11);
        m.Hill(46, 69, 48, 71, 11);
        m.Hill(67, 42, 67, 42, 13);
        m.Flat(69, 27, 72, 35, 31);     // tower
        m.StepsZ(69, 71, 6, 26, 10, 1);
        m.Flat(68, 71, 72, 97, 33);     // the Tablet's pier
        m.Ground();
        return m;
    }

    /// <summary>
    /// A planet being built: a height map (the height the feet stand at, 0 for no ground) over a
    /// rectangle of the 128 x 64 x 128 world, then turned into solid cells, plus boxes.
    /// </summary>
    class Map
    {
        int[,] height = new int[128, 128];
        bool[,,] solid = new bool[128, 64, 128];
        int minX, minZ, maxX, maxZ;

        public Map(int x0, int z0, int x1, int z1, int h)
        {
            minX = x0;
            minZ = z0;
            maxX = x1;
            maxZ = z1;
            Flat(x0, z0, x1, z1, h);
        }

        public void Flat(int x0, int z0, int x1, int z1, int h)
        {
            for (int x = x0; x <= x1; x++)
            {
                for (int z = z0; z <= z1; z++)
                {
                    height[x, z] = h;
                }
            }
        }

        /// <summary>Raises the ground to h over the rectangle, sloping down one block per step around it.</summary>
        public void Hill(int x0, int z0, int x1, int z1, int h)
        {
            for (int x = minX; x <= maxX; x++)
            {
                for (int z = minZ; z <= maxZ; z++)
                {
                    height[x, z] = Math.Max(height[x, z], h - Distance(x, z, x0, z0, x1, z1));
                }
            }
        }

        /// <summary>Lowers the ground to h over the rectangle, sloping up one block per step around it.</summary>
        public void Pit(int x0, int z0, int x1, int z1, int h)
        {
            for (int x = minX; x <= maxX; x++)
            {
                for (int z = minZ; z <= maxZ; z++)
                {
                    height[x, z] = Math.Min(height[x, z], h + Distance(x, z, x0, z0, x1, z1));
                }
            }
        }

        /// <summary>Stairs along x: h0 at x0, changing by step per block.</summary>
        public void StepsX(int x0, int x1, int z0, int z1, int h0, int step)
        {
            for (int x = x0; x <= x1; x++)
            {
                Flat(x, z0, x, z1, h0 + (x - x0) * step);
            }
        }

        /// <summary>Stairs along z: h0 at z0, changing by step per block.</summary>
        public void StepsZ(int x0, int x1, int z0, int z1, int h0, int step)
        {
            for (int z = z0; z <= z1; z++)
            {
                Flat(x0, z, x1, z, h0 + (z - z0) * step);
            }
        }

        /// <summary>
        /// Turns the height map into blocks: each column two blocks thick under its top, and down
        /// to two below its lowest neighbour, so that cliffs are solid walls.
        /// </summary>
        public void Ground()
        {
            for (int x = minX; x <= maxX; x++)
            {
                for (int z = minZ; z <= maxZ; z++)
                {
                    int h = height[x, z];
                    int low = Math.Min(Math.Min(HeightAt(x - 1, z, h), HeightAt(x + 1, z, h)), Math.Min(HeightAt(x, z - 1, h), HeightAt(x, z + 1, h)));
                    Box(x, Math.Max(0, Math.Min(h, low) - 2), z, x, h - 1, z);
                }
            }
        }

        public void Box(int x0, int y0, int z0, int x1, int y1, int z1)
        {
            for (int x = x0; x <= x1; x++)
            {
                for (int y = y0; y <= y1; y++)
                {
                    for (int z = z0; z <= z1; z++)
                    {
                        solid[x, y, z] = true;
                    }
                }
            }
        }

        public List<int[]> Blocks()
        {
            List<int[]> blocks = new List<int[]>();
            for (int x = 0; x < 128; x++)
            {
                for (int y = 0; y < 64; y++)
                {
                    for (int z = 0; z < 128; z++)
                    {
                        if (solid[x, y, z])
                        {
                            blocks.Add(new int[] { x, y, z });
                        }
                    }
                }
            }
            return blocks;
        }

        /// <summary>The height at (x,z), or h outside the map.</summary>
        int HeightAt(int x, int z, int h)
        {
            if (x < minX || x > maxX || z < minZ || z > maxZ)
            {
                return h;
            }
            return height[x, z];
        }

        static int Distance(int x, int z, int x0, int z0, int x1, int z1)
        {
            int dx = Math.Max(0, Math.Max(x0 - x, x - x1));
            int dz = Math.Max(0, Math.Max(z0 - z, z - z1));
            return dx + dz;
        }
    }
}
