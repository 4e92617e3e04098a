/*
 * Sets up the Antum level as a Planet subclass by filling in the inherited fields: planet type,
 * sky system, start positions, building bounds, world, enemies and block coins. The constructor
 * sets the sky system and one bridge bound. LoadContent must run before Update or Draw, because it
 * creates the world and the enemies those methods use. Each frame, Update advances and Draw
 * renders the same sequence: sky, world, every enemy, then the coins. InitializeBlockCoins fills
 * the coin list with fixed positions that UpdateBlockCoins and DrawBlockCoins then process.
 */
using com.dreamwagon.axe;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using TechCraftEngine;
using TechCraftEngine.WorldEngine;
using System.Collections.Generic;

namespace AvatarGalaxy
{
    public class Antum : Planet
    {
        /// <summary>
        /// Anchor point for the bridge; the constructor shifts the relative building bound by this
        /// vector to place it in world space.
        /// </summary>
        private static Vector3 BRIDGE1 = new Vector3(70, 31, 53);

        public Antum()
        {
            planetType = PlanetType.Antum;
            // Created here rather than in LoadContent, because LoadContent calls
            // skySystem.LoadContent before anything else.
            skySystem = new AntumSkySystem();
            // Four spawn points, all at height 40.
            startPositions = new Vector3[] { new Vector3(22, 40, 75), new Vector3(26, 40, 80), 
                new Vector3(27, 40, 76), new Vector3(13, 40, 71) };

            // Box relative to the bridge anchor; the Z extent of -17 to 17 makes it 34 blocks long
            // while X spans only 3. After offsetting, X runs 69 to 72, Z runs 36 to 70, and Y gets
            // 31 added to both t and b.
            Bound3f bound = new Bound3f(-1, 1, 2, -2, -17, 17);
            // Each pair of faces moves by one component of the anchor: left and right by X (70),
            // near and far by Z (53), top and bottom by Y (31).
            bound.l += BRIDGE1.X;
            bound.r += BRIDGE1.X;
            bound.n += BRIDGE1.Z;
            bound.f += BRIDGE1.Z;
            bound.t += BRIDGE1.Y;
            bound.b += BRIDGE1.Y;
            // Antum adds exactly one entry to the inherited building bounds list.
            buildingBounds.Add(bound);
        }

        public override void LoadContent(ContentManager content)
        {
            skySystem.LoadContent(content);

            // The world is built against the game singleton and initialized before any blocks are
            // loaded into it.
            world = new World(GalaxyGame.getInstance());
            world.Initialize();
            // The level geometry comes from the content pipeline as a list of saved blocks; the
            // backslash in the asset path is escaped in the string.
            List<BlockSavable> blocks = content.Load<List<BlockSavable>>("Planets\\antum");
            world.loadFromSavableBlocks(blocks);
            // Lighting is initialized and the Antum texture atlas is assigned only after the
            // blocks are loaded.
            world.Lighting.Initialize();
            world._textureAtlas = AssetLibrary.AntumCubes;

            // Each shark receives two positions; all are at height 10 except one at 11.
            enemies.Add(new DesertShark(new Vector3(30,10,36), new Vector3(32,10,41)));
            enemies.Add(new DesertShark(new Vector3(42,10,87), new Vector3(43,10,77)));
            enemies.Add(new DesertShark(new Vector3(58,10,83), new Vector3(65,10,83)));
            // Here and on the next line both positions are identical, so the pair names a single
            // spot.
            enemies.Add(new DesertShark(new Vector3(20,11,48), new Vector3(20,11,48)));
            enemies.Add(new DesertShark(new Vector3(42,10,33), new Vector3(42,10,33)));
            enemies.Add(new DesertShark(new Vector3(46,10,25), new Vector3(49,10,36)));
            enemies.Add(new DesertShark(new Vector3(58,10,49), new Vector3(69,10,49)));
            enemies.Add(new DesertShark(new Vector3(73,10,59), new Vector3(80,10,61)));
            enemies.Add(new DesertShark(new Vector3(86,10,43), new Vector3(86,10,33)));
            enemies.Add(new DesertShark(new Vector3(81,10,19), new Vector3(72,10,18)));
            enemies.Add(new DesertShark(new Vector3(36,10,56), new Vector3(37,10,61)));
        }

        /// <summary>
        /// Ordering is sky, world, enemies, then coins; the index loop walks the enemy list in
        /// insertion order.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            skySystem.Update(gameTime);
            world.Update(gameTime);

            for (int i = 0; i < enemies.Count; i++)
                enemies[i].Update(gameTime);

            UpdateBlockCoins(gameTime);
        }

        /// <summary>
        /// The sky is drawn first, and the world and the entities are drawn over it.
        /// </summary>
        public override void Draw(GameTime gameTime, Matrix view, Matrix projection,
            Vector3 cameraPosition, Vector3 cameraDirection)
        {
            skySystem.Draw(view, projection, cameraPosition, cameraDirection);

            // These assignments take effect whatever states the sky draw left on the device:
            // linear wrapped sampling, opaque blending and default depth testing apply to the
            // world draw.
            GalaxyGame.getInstance().GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.Opaque;
            GalaxyGame.getInstance().GraphicsDevice.DepthStencilState = DepthStencilState.Default;

            world.Draw(gameTime, false);

            for (int i = 0; i < enemies.Count; i++)
                enemies[i].Draw(gameTime, view, projection);

            // Coins are drawn last, after the world and the enemies.
            DrawBlockCoins(gameTime, view, projection);

        }

        /// <summary>
        /// Adds 45 coins: 13 Platnum, 15 Gold and 17 Silver. The .5 fractions put each coin at the
        /// centre of a block cell.
        /// </summary>
        public override void InitializeBlockCoins()
        {
            // Row of six along X, stepping by 2 from 53.5 down to 43.5 at fixed Y and Z.
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(53.5f, 10.5f, 89.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(51.5f, 10.5f, 89.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(49.5f, 10.5f, 89.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(47.5f, 10.5f, 89.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(45.5f, 10.5f, 89.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(43.5f, 10.5f, 89.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(67.5f, 13.5f, 42.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(21.5f, 12.5f, 31.5f)));

            // Four coins on the corners of a rectangle, with X at 8.5 or 10.5 and Z at 43.5 or
            // 46.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(10.5f, 13.5f, 43.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(10.5f, 13.5f, 46.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(8.5f, 13.5f, 43.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(8.5f, 13.5f, 46.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(22.5f, 15.5f, 59.5f)));

            // A 2 by 2 grid, with X at 46.5 or 48.5 and Z at 69.5 or 71.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(46.5f, 11.5f, 69.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(46.5f, 11.5f, 71.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(48.5f, 11.5f, 69.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(48.5f, 11.5f, 71.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(67.5f, 10.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(69.5f, 10.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(71.5f, 10.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(73.5f, 10.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(75.5f, 10.5f, 48.5f)));

            // Column along Z from 43.5 down to 23.5 in steps of 2, alternating Gold and Silver. It
            // starts and ends on Gold, giving 6 Gold and 5 Silver.
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(45.5f, 10.5f, 43.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(45.5f, 10.5f, 41.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(45.5f, 10.5f, 39.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(45.5f, 10.5f, 37.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(45.5f, 10.5f, 35.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(45.5f, 10.5f, 33.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(45.5f, 10.5f, 31.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(45.5f, 10.5f, 29.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(45.5f, 10.5f, 27.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(45.5f, 10.5f, 25.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(45.5f, 10.5f, 23.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(58.5f, 10.5f, 65.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(62.5f, 10.5f, 68.5f)));

            // Five Silver coins along X from 17.5 to 25.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(17.5f, 11.5f, 23.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(19.5f, 11.5f, 23.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(21.5f, 11.5f, 23.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(23.5f, 11.5f, 23.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(25.5f, 11.5f, 23.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(12.5f, 12.5f, 47.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(12.5f, 12.5f, 45.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(28.5f, 10.5f, 62.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(30.5f, 10.5f, 62.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(32.5f, 10.5f, 62.5f)));
        }
    }
}
