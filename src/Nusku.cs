/*
 * Nusku is a planet that builds its voxel world from a content asset and places enemies and
 * collectible coins at fixed coordinates. The constructor sets the sky, four start positions, and
 * two bridge boxes converted to world coordinates in buildingBounds. LoadContent creates the
 * world, so it has to run before Update or Draw, which both use it. Each frame, Update advances
 * the sky, world, enemies and coins, and Draw renders them in the same order after resetting
 * device state for the blocks.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using TechCraftEngine.WorldEngine;


namespace AvatarGalaxy
{
    public class Nusku : Planet
    {
        public Nusku()
        {
            this.planetType = PlanetType.Nusku;
            this.skySystem = new NuskuSkySystem();

            // Four start positions in a 5 by 4 grid at height 40.
            startPositions = new Vector3[4] { 
                new Vector3(51, 40, 77), new Vector3(51, 40, 81), 
                new Vector3(46, 40, 77), new Vector3(46, 40, 81)    
            }; 
            
            // The box is given relative to BRIDGE1 and then moved into world space: l and r by its
            // X, n and f by its Z, t and b by its Y.
            com.obmefen.axe.Bound3f b1 = new com.obmefen.axe.Bound3f(-1, 3, 1, 0, -13, 13);
            b1.l += BRIDGE1.X;
            b1.r += BRIDGE1.X;
            b1.n += BRIDGE1.Z;
            b1.f += BRIDGE1.Z;
            b1.t += BRIDGE1.Y;
            b1.b += BRIDGE1.Y;
            
            // The second bridge box is offset the same way, using BRIDGE2.
            com.obmefen.axe.Bound3f b2 = new com.obmefen.axe.Bound3f(-7, 2, 7, 0, -1, 2);
            b2.l += BRIDGE2.X;
            b2.r += BRIDGE2.X;
            b2.n += BRIDGE2.Z;
            b2.f += BRIDGE2.Z;
            b2.t += BRIDGE2.Y;
            b2.b += BRIDGE2.Y;
            
            buildingBounds.Add(b1);
            buildingBounds.Add(b2);
        }

        /// <summary>
        /// These static fields are declared after the constructor but set before any instance is
        /// built, so the constructor can read them.
        /// </summary>
        private static Vector3 BRIDGE1 = new Vector3(15, 28, 27);
        private static Vector3 BRIDGE2 = new Vector3(38, 28, 14);

        public override void LoadContent(ContentManager content)
        {            
            // The sky loads its content first; then a new world is created, initialized and filled
            // from the "Planets\\nusku" block list.
            skySystem.LoadContent(content);
            this.world = new TechCraftEngine.WorldEngine.World(GalaxyGame.getInstance());
            world.Initialize();

            List<BlockSavable> blocks = content.Load<List<BlockSavable>>("Planets\\nusku");
            world.loadFromSavableBlocks(blocks);
            // Lighting is initialized after the blocks are loaded, and the cube atlas is assigned
            // last.
            world.Lighting.Initialize();
            world._textureAtlas = AssetLibrary.NuskuCubes;

            // Nine Eyeballs, each built from two points that share the same Y. Every call appends
            // to enemies without clearing it, so a second LoadContent call would double them.
            enemies.Add(new Eyeball(new Vector3(24, 12, 41), new Vector3(29, 12, 35)));
            enemies.Add(new Eyeball(new Vector3(20, 4.5f, 69), new Vector3(17, 4.5f, 72)));
            enemies.Add(new Eyeball(new Vector3(19, 4.5f, 63), new Vector3(12, 4.5f, 64)));
            enemies.Add(new Eyeball(new Vector3(43, 12, 45), new Vector3(31, 12, 49)));
            enemies.Add(new Eyeball(new Vector3(7, 15, 47), new Vector3(12, 15, 64)));
            enemies.Add(new Eyeball(new Vector3(12, 31, 32), new Vector3(18, 31, 32)));
            enemies.Add(new Eyeball(new Vector3(18, 31, 22), new Vector3(12, 31, 22)));
            enemies.Add(new Eyeball(new Vector3(38, 33, 10), new Vector3(38, 33, 20)));
            enemies.Add(new Eyeball(new Vector3(75, 6, 58), new Vector3(65, 6, 57)));
        }
        public override void Update(GameTime gameTime)
        {
            // The order per frame is sky, world, enemies, then coins.
            skySystem.Update(gameTime);
            world.Update(gameTime);

            for (int e = 0; e < enemies.Count; e++)
            {
                enemies[e].Update(gameTime);
            }
            UpdateBlockCoins(gameTime);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 cameraPosition,
                                  Vector3 cameraDirection)
        {
            skySystem.Draw(view, projection, cameraPosition, cameraDirection);
            // After the sky draws, the device is set to wrapping linear sampling, opaque blending
            // and default depth testing before the world blocks draw.
            GalaxyGame.getInstance().GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.Opaque;
            GalaxyGame.getInstance().GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            world.Draw(gameTime, false);

            for (int e = 0; e < enemies.Count; e++)
            {
                enemies[e].Draw(gameTime, view, projection);
            }
            // Coins draw after the world and the enemies.
            DrawBlockCoins(gameTime, view, projection);
        }

        /// <summary>
        /// Adds 50 coins: 18 Platnum, 12 Gold and 20 Silver, each centered on a block cell at .5
        /// coordinates. Rows are spaced two blocks apart; for example, the Silver row at X 14.5
        /// runs along Z from 16.5 to 36.5 and holds 11 coins. Coins are appended without clearing
        /// the list.
        /// </summary>
        public override void InitializeBlockCoins()
        {
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(62.5f, 5.5f, 47.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(62.5f, 5.5f, 49.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(64.5f, 5.5f, 47.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(64.5f, 5.5f, 49.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(81.5f, 3.5f, 78.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(81.5f, 3.5f, 77.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(81.5f, 3.5f, 87.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(83.5f, 3.5f, 87.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(50.5f, 12.5f, 45.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(15.5f, 29.5f, 40.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(15.5f, 31.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(53.5f, 31.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(34.5f, 31.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(36.5f, 31.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(38.5f, 31.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(40.5f, 31.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(42.5f, 31.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(44.5f, 31.5f, 14.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(78.5f, 3.5f, 58.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(78.5f, 3.5f, 62.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(78.5f, 3.5f, 64.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(78.5f, 3.5f, 66.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(78.5f, 3.5f, 68.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(78.5f, 3.5f, 70.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(51.5f, 11.5f, 27.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(51.5f, 11.5f, 29.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(32.5f, 12.5f, 76.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(22.5f, 12.5f, 79.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(15.5f, 15.5f, 43.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(18.5f, 19.5f, 38.5f)));

            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(55.5f, 10.5f, 71.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(55.5f, 10.5f, 76.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(57.5f, 10.5f, 71.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(57.5f, 10.5f, 76.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(72.5f, 11.5f, 63.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(74.5f, 11.5f, 63.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(76.5f, 11.5f, 63.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(78.5f, 11.5f, 63.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(38.5f, 11.5f, 73.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 16.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 18.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 20.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 22.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 24.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 26.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 28.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 30.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 32.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 34.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(14.5f, 29.5f, 36.5f)));
        }
    }
}
