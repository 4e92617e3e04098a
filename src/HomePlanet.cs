/*
 * Home world level: builds a block world from a saved content asset, adds four torch models with
 * fire particles, an NPC manager, a space sky and a layout of collectable block coins, and spawns
 * falling-star projectiles at random intervals. The constructor sets fixed data such as start
 * positions and a building bound; LoadContent must follow it before Update or Draw, since it
 * creates the world and the torch models. Each Update advances sky, world, NPCs and torches, then
 * emits particles, stars and coins; Draw renders the sky first and then the world, NPCs, torches
 * and coins.
 */
namespace AvatarGalaxy
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    using com.dreamwagon.axe;

    using TechCraftEngine;
    using TechCraftEngine.WorldEngine;


    public class HomePlanet : Planet
    {
        /// <summary>
        /// Shared by every HomePlanet instance; used only to pick falling-star intervals.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Milliseconds since the last falling star, compared against fallingStarTime, the randomly
        /// chosen wait. fallingStarTime starts at 0, so the first update with nonzero elapsed time
        /// spawns a star at once.
        /// </summary>
        float fallingStarCounter = 0;
        float fallingStarTime = 0;

        /// <summary>
        /// Centre of the box around the stairs that goes into buildingBounds.
        /// </summary>
        static Vector3 STAIRS_BUILD_CENTER = new Vector3(50, 12, 26);

        /// <summary>
        /// Shift from each torch position to where its fire particles are emitted.
        /// </summary>
        Vector3 TORCH_FIRE_OFFSET = new Vector3(-0.12f, 1f, 0f);
        Vector3 torch1Position = new Vector3(48.6f, 26.8f, 47.5f);
        Vector3 torch2Position = new Vector3(57.6f, 26.8f, 47.5f);
        Vector3 torch3Position = new Vector3(48.6f, 26.8f, 39.5f);
        Vector3 torch4Position = new Vector3(57.6f, 26.8f, 39.5f);

        NpcManager npcManager = null;
        List<StaticModel> staticModels = new List<StaticModel>();

        /// <summary>
        /// Wait range in milliseconds for the next falling star; Random.Next excludes the upper
        /// bound, so waits run from 150 to 1499 ms.
        /// </summary>
        int FALLING_STAR_MAX_TIME = 1500;
        int FALLING_STAR_MIN_TIME = 150;


        public HomePlanet()
        {
            this.planetType = PlanetType.HomeWorld;
            isHome = true;

            npcManager = new NpcManager();
            npcManager.Init();

            this.skySystem = new SpaceSkySystem();
            // Four spawn points, all at height 40.
            this.startPositions = new Vector3[]
            {
                 new Vector3(30, 40, 27),
                 new Vector3(30, 40, 30),
                 new Vector3(35, 40, 27),
                 new Vector3(35, 40, 30)
            };

            // Box given relative to STAIRS_BUILD_CENTER, then moved there face by face: l and r by
            // X, n and f by Z, t and b by Y.
            Bound3f bound = new Bound3f(-5, 5, 5, 0, -5, 5);
            bound.l += STAIRS_BUILD_CENTER.X;
            bound.r += STAIRS_BUILD_CENTER.X;
            bound.n += STAIRS_BUILD_CENTER.Z;
            bound.f += STAIRS_BUILD_CENTER.Z;
            bound.t += STAIRS_BUILD_CENTER.Y;
            bound.b += STAIRS_BUILD_CENTER.Y;
            buildingBounds.Add(bound);
        }

        public override void LoadContent(ContentManager content)
        {
            // Sky content loads first; the world is then created, initialized, filled from the
            // saved block list and only after that lit, so lighting runs over the loaded blocks.
            this.skySystem.LoadContent(content);

            this.world = new World(GalaxyGame.getInstance());
            world.Initialize();
            // Reads the content asset Planets\home as a list of saved blocks.
            List<BlockSavable> blockList = content.Load<List<BlockSavable>>(@"Planets\home");
            this.world.loadFromSavableBlocks(blockList);
            this.world.Lighting.Initialize();

            // Four torch models at scale 0.01, one per torch position field; Update emits the fire
            // from the same fields, so moving a torch means changing only its field.
            staticModels.Add(new StaticModel(AssetLibrary.Torch, 0.01f, torch1Position));
            staticModels.Add(new StaticModel(AssetLibrary.Torch, 0.01f, torch2Position));
            staticModels.Add(new StaticModel(AssetLibrary.Torch, 0.01f, torch3Position));
            staticModels.Add(new StaticModel(AssetLibrary.Torch, 0.01f, torch4Position));
        }

        public override void Update(GameTime gameTime)
        {
            this.skySystem.Update(gameTime);
            this.world.Update(gameTime);
            this.npcManager.Update(gameTime);

            for (int i = 0; i < this.staticModels.Count; i++)
            {
                this.staticModels[i].Update(gameTime);
            }

            // One fire particle per torch on every update, with zero velocity, so the emission
            // rate follows the update rate.
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.TorchFire].AddParticle(torch1Position + TORCH_FIRE_OFFSET, Constants.Vec3Zero);
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.TorchFire].AddParticle(torch2Position + TORCH_FIRE_OFFSET, Constants.Vec3Zero);
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.TorchFire].AddParticle(torch3Position + TORCH_FIRE_OFFSET, Constants.Vec3Zero);
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.TorchFire].AddParticle(torch4Position + TORCH_FIRE_OFFSET, Constants.Vec3Zero);

            // Example: with fallingStarTime 800 and 16 ms updates, the counter passes 800 on the
            // 51st update, then resets and draws a new wait.
            fallingStarCounter += gameTime.ElapsedGameTime.Milliseconds;
            if (fallingStarCounter > fallingStarTime)
            {
                fallingStarCounter = 0;
                fallingStarTime =  random.Next(FALLING_STAR_MIN_TIME, FALLING_STAR_MAX_TIME);
                
                // The pool is indexed by the projectile type as a byte; the allocated projectile
                // is initialized before the manager receives it.
                Projectile projectile = GalaxyGame.getInstance().ProjectilePool[(byte)ProjectileType.FallingStarProjectile].alloc();
                projectile.Init(gameTime, null);
                GalaxyGame.getInstance().projectileManager.Add(projectile);
            }

            this.UpdateBlockCoins(gameTime);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 cameraPosition, Vector3 cameraDirection)
        {
            // The sky draws first; the three device states are then set so the block world draws
            // opaque with the default depth test whatever the sky left behind.
            this.skySystem.Draw(view, projection, cameraPosition, cameraDirection);

            GalaxyGame.getInstance().GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.Opaque;
            GalaxyGame.getInstance().GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            world.Draw(gameTime, false);

            // NPCs, torches and coins draw after the world, against its depth buffer.
            this.npcManager.Draw(gameTime, view, projection);

            for (int i = 0; i < this.staticModels.Count; i++)
            {
                this.staticModels[i].Draw(gameTime, view, projection);
            }

            this.DrawBlockCoins(gameTime, view, projection);
        }

        /// <summary>
        /// Fills blockCoins with hand-placed positions; most groups are rows that step one axis by
        /// 2 at a fixed height.
        /// </summary>
        public override void InitializeBlockCoins()
        {
            // Platnum group of 18: small squares such as the four around (44.5, 18.5, 109), single
            // coins, and a row of four at height 4.5 from x 8.5 to 14.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(45.5f, 18.5f, 110f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(43.5f, 18.5f, 110f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(43.5f, 18.5f, 108f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(45.5f, 18.5f, 108f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(53.0f, 8.5f, 118f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(81.0f, 12.5f, 29f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(78.0f, 13.5f, 16f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(16.5f, 11.5f, 35.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(12.5f, 10.5f, 14.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(5.5f, 8.5f, 11.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(6.5f, 5.5f, 16.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(58.5f, 26.5f, 20.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(84.5f, 8.5f, 71.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(86.5f, 8.5f, 71.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(8.5f, 4.5f, 21.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(10.5f, 4.5f, 21.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(12.5f, 4.5f, 21.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(14.5f, 4.5f, 21.5f)));

            // Gold group of 24: a row of seven at x 57.5 from z 92 to 104, one single coin, a row
            // of five at z 48.5 and a row of eleven at x 52.5 from z 22.5 to 42.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(57.5f, 7.5f, 92f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(57.5f, 7.5f, 94f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(57.5f, 7.5f, 96f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(57.5f, 7.5f, 98f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(57.5f, 7.5f, 100f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(57.5f, 7.5f, 102f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(57.5f, 7.5f, 104f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(82.5f, 7.5f, 78.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(15.5f, 11.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(17.5f, 11.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(19.5f, 11.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(21.5f, 11.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(23.5f, 11.5f, 48.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 22.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 24.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 26.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 28.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 30.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 32.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 34.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 36.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 38.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 40.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(52.5f, 24.5f, 42.5f)));

            // Silver group of 22: a row of seven at x 59.5 from z 75 to 87, a 2 by 2 square around
            // (20.5, 10.5, 66.5) and a row of eleven at x 68.5 from z 50.5 to 70.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 12.5f, 75.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 12.5f, 77.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 12.5f, 79.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 12.5f, 81.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 12.5f, 83.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 12.5f, 85.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 12.5f, 87.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(19.5f, 10.5f, 65.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(19.5f, 10.5f, 67.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(21.5f, 10.5f, 65.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(21.5f, 10.5f, 67.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 50.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 52.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 54.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 56.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 58.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 60.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 62.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 64.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 66.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 68.5f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 70.5f)));


            // Nine coins at z 28 alternating Silver and Gold from x 68.5 to 84.5, rising from
            // height 10.5 to 12 in the middle and falling back to 10.5, forming an arc.
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(68.5f, 10.5f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(70.5f, 11.5f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(72.5f, 11.5f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(74.5f, 12.0f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(76.5f, 12.0f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(78.5f, 12.0f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(80.5f, 11.5f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(82.5f, 11.5f, 28.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(84.5f, 10.5f, 28.0f)));

            // Silver square of four: x 76.5 and 78.5 by z 6 and 9.
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(76.5f, 10.5f, 6.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(76.5f, 10.5f, 9.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(78.5f, 10.5f, 6.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(78.5f, 10.5f, 9.0f)));

            // Platnum square of four: x 73.5 and 74.5 by z 10 and 12, at height 4.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(74.5f, 4.5f, 12.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(73.5f, 4.5f, 12.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(74.5f, 4.5f, 10.0f)));
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(73.5f, 4.5f, 10.0f)));
        }
    }
}
