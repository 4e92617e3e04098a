/*
 * Defines one playable planet: four start points, two bridge volumes added to the building bounds,
 * a world loaded from content, seven enemies and a fixed set of coins. The constructor sets up the
 * bounds, and LoadContent then fills the world and the enemy list that Update and Draw walk each
 * frame. Update also reads the current camera from the game's camera manager to scatter snow
 * around it. Draw lays down the sky before the world, enemies and coins. InitializeBlockCoins
 * appends coins to the inherited list and leaves calling it to other code.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine.WorldEngine;
namespace AvatarGalaxy
{
	public class Cronus : Planet
	{
		/// <summary>
		/// One generator shared by every instance, used only for the snow offsets in Update.
		/// </summary>
		static Random r = new Random();
		/// <summary>
		/// World-space anchor points; the constructor moves each bridge's bound by one of these.
		/// </summary>
		static Vector3 BRIDGE1 = new Vector3(56, 20, 66);
		static Vector3 BRIDGE2 = new Vector3(67, 20, 83);
		/// <summary>
		/// Kept as fields and overwritten component by component each frame.
		/// </summary>
		private Vector3 snowOffset1 = new Vector3();
		private Vector3 snowOffset2 = new Vector3();
		private Vector3 snowOffset3 = new Vector3();

		public Cronus()
		{
			planetType = PlanetType.Cronus;
			this.skySystem = new CronusSkySystem();
			// All four start points sit at height 40; the inherited getStartPostion picks one at
			// random.
			this.startPositions = new Vector3[]
			{
				new Vector3 (39, 40, 9),
				new Vector3 (39, 40, 12),
				new Vector3 (35, 40, 9),
				new Vector3 (35, 40, 12)
			};
			//Bounds for the bridges
			Bound3f bridge1 = new Bound3f(-10, 2, 10, 0, -1, 1);
			// The bound is built around the origin, then each pair of faces is moved by the
			// matching axis of BRIDGE1: l and r by X (56), n and f by Z (66), t and b by Y (20).
			bridge1.l += BRIDGE1.X;
			bridge1.r += BRIDGE1.X;
			bridge1.n += BRIDGE1.Z;
			bridge1.f += BRIDGE1.Z;
			bridge1.t += BRIDGE1.Y;
			bridge1.b += BRIDGE1.Y;
			// Same translation for the second bridge, anchored at BRIDGE2 (67, 20, 83).
			Bound3f bridge2 = new Bound3f(-1, 2, 1, 0, -17, 17);
			bridge2.l += BRIDGE2.X;
			bridge2.r += BRIDGE2.X;
			bridge2.n += BRIDGE2.Z;
			bridge2.f += BRIDGE2.Z;
			bridge2.t += BRIDGE2.Y;
			bridge2.b += BRIDGE2.Y;
			// Both bounds are appended, so any bounds already in the inherited list are kept.
			buildingBounds.Add(bridge1);
			buildingBounds.Add(bridge2);
		}

		public override void LoadContent(ContentManager content)
		{
			this.skySystem.LoadContent(content);

			// The world is created and initialized before blocks are loaded into it, and lighting
			// is initialized only after the blocks are in place.
			this.world = new World(GalaxyGame.getInstance());
			this.world.Initialize();
			List<BlockSavable> blocks = content.Load<List<BlockSavable>>("Planets\\cronus");
			this.world.loadFromSavableBlocks(blocks);
			this.world.Lighting.Initialize();

			this.world._textureAtlas = AssetLibrary.CronusCubes;
			//Add Enemies to planet
			this.enemies.Add(new Penguin(new Vector3(47, 10, 18), new Vector3(39, 10, 22)));
			// Each penguin gets two positions at the same height; nothing clears the list first,
			// so a second LoadContent call would add seven more.
			this.enemies.Add(new Penguin(new Vector3(48, 10, 27), new Vector3(53, 10, 34)));
			this.enemies.Add(new Penguin(new Vector3(42, 10, 57), new Vector3(33, 10, 63)));
			this.enemies.Add(new Penguin(new Vector3(33, 10, 73), new Vector3(34, 10, 78)));
			this.enemies.Add(new Penguin(new Vector3(46, 19, 65), new Vector3(44, 19, 67)));
			this.enemies.Add(new Penguin(new Vector3(23, 11, 48), new Vector3(17, 11, 48)));
			this.enemies.Add(new Penguin(new Vector3(19, 13, 60), new Vector3(15, 13, 59)));
		}

		public override void Update(GameTime gameTime)
		{
			// The camera is read before anything else updates; only its position is used, for the
			// snow below.
			BaseCamera currentCamera = GalaxyGame.getInstance().gameManager.cameraManager.getCurrentCamera();

			// Order each frame: sky, world, every enemy, snow, then coins.
			this.skySystem.Update(gameTime);

			this.world.Update(gameTime);

			for (int i = 0; i < enemies.Count; i++)
			{
				enemies[i].Update(gameTime);
			}

			//If the camera is above the ground then emit snow around it
			if (currentCamera.Position.Y > 8)
			{
				// r.Next(11) gives 0 to 10, so each horizontal offset runs from -25 to 25 in steps
				// of 5, and Next(15) keeps the height offset between 0 and 14. Example: draws of
				// 0, 14 and 10 put a flake at X -25, Y +14 and Z +25 from the camera.
				snowOffset1.X = (r.Next(11) - 5) * 5;
				snowOffset1.Y = r.Next(15);
				snowOffset1.Z = (r.Next(11) - 5) * 5;
				snowOffset2.X = (r.Next(11) - 5) * 5;
				snowOffset2.Y = r.Next(15);
				snowOffset2.Z = (r.Next(11) - 5) * 5;
				snowOffset3.X = (r.Next(11) - 5) * 5;
				snowOffset3.Y = r.Next(15);
				snowOffset3.Z = (r.Next(11) - 5) * 5;
				// Three zero-velocity particles per frame go to the snow system, which is picked
				// out by casting the enum value to an array index.
				ParticleSystemManager.particleSystems[(int)ParticleSystemType.Snow].AddParticle(currentCamera.Position + snowOffset1, Constants.Vec3Zero);
				ParticleSystemManager.particleSystems[(int)ParticleSystemType.Snow].AddParticle(currentCamera.Position + snowOffset2, Constants.Vec3Zero);
				ParticleSystemManager.particleSystems[(int)ParticleSystemType.Snow].AddParticle(currentCamera.Position + snowOffset3, Constants.Vec3Zero);
			}

			//Update BlockCoins
			UpdateBlockCoins(gameTime);
		}

		public override void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 cameraPosition, Vector3 cameraDirection)
		{
			// The sky is drawn first; the sampler, blend and depth states set after it make the
			// terrain draw opaque with default depth testing, whatever the sky pass left on the
			// device.
			this.skySystem.Draw(view, projection, cameraPosition, cameraDirection);

			GalaxyGame.getInstance().GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;

            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.Opaque;
            GalaxyGame.getInstance().GraphicsDevice.DepthStencilState = DepthStencilState.Default;

			this.world.Draw(gameTime, false);

			for (int i = 0; i < enemies.Count; i++)
			{
				enemies[i].Draw(gameTime, view, projection);
			}

			//Draw BlockCoins
			DrawBlockCoins(gameTime, view, projection);
		}

		/// <summary>
		/// Initialize the BlockCoins for the Cronus level
		/// </summary>
        public override void InitializeBlockCoins()
		{
            //Platnum Coins
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(11.5f, 13.5f, 86.5f))); //Silver Snow Pillar x
            // Coins are added in the order listed: platnum, then gold, then silver, and every
            // coordinate ends in .5. Positions are not checked, so entries at identical
            // coordinates each become a separate coin, and each call appends another full set.
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(15.5f, 13.5f, 80.5f))); //Silver Snow Pillar x
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(16.5f, 14.5f, 86.5f))); //Silver Snow Pillar x
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(16.5f, 14.5f, 86.5f))); //Silver Snow Pillar x
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(18.5f, 14.5f, 84.5f))); //Silver Snow Pillar x
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(18.5f, 14.5f, 84.5f))); //Silver Snow Pillar x

            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(68.5f, 12.5f, 38.5f))); //Gold Pillar Eastern
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(68.5f, 12.5f, 40.5f))); //Gold Pillar Eastern

            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(50.5f, 5.5f, 42.5f))); //Central Snowy Pilliar
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(50.5f, 5.5f, 44.5f))); //Central Snowy Pilliar
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(50.5f, 5.5f, 46.5f))); //Central Snowy Pilliar
            blockCoins.Add(new BlockCoin(BlockCoinType.Platnum, new Vector3(47.5f, 5.5f, 44.5f))); //Central Snowy Pilliar

            //Gold Coins
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(42.5f, 11.5f, 29.5f))); //Gold Pathway Western
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(40.5f, 10.5f, 42.5f))); //Gold Pillar Eastern
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(40.5f, 10.5f, 46.5f))); //Gold Pillar Eastern
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(40.5f, 10.5f, 50.5f))); //Gold Pillar Eastern
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(40.5f, 10.5f, 54.5f))); //Gold Pillar Eastern
            
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(23.5f, 13.5f, 61.5f))); //Gold Pathway SouthWest
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(14.5f, 11.5f, 72.5f))); //Gold Pathway SouthWest
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(14.5f, 11.5f, 72.5f))); //Gold Pathway SouthWest
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(12.5f, 11.5f, 74.5f))); //Gold Pathway SouthWest
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(12.5f, 11.5f, 74.5f))); //Gold Pathway SouthWest
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(12.5f, 12.5f, 76.5f))); //Gold Pathway SouthWest
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(12.5f, 12.5f, 78.5f))); //Gold Pathway SouthWest

            // The central path runs along X from 30.5 to 40.5 in steps of 2, with height and Z
            // fixed.
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(30.5f, 3.5f, 44.5f))); //Gold Pathway Central
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(32.5f, 3.5f, 44.5f))); //Gold Pathway Central
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(34.5f, 3.5f, 44.5f))); //Gold Pathway Central
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(36.5f, 3.5f, 44.5f))); //Gold Pathway Central
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(38.5f, 3.5f, 44.5f))); //Gold Pathway Central
            blockCoins.Add(new BlockCoin(BlockCoinType.Gold, new Vector3(40.5f, 3.5f, 44.5f))); //Gold Pathway Central

            //Silver Coins
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(27.5f, 11.5f, 66.5f))); //SW Trail
            // The trail steps one unit in X, from 27.5 down to 23.5.
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(26.5f, 11.5f, 66.5f))); //SW Trail
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(25.5f, 11.5f, 66.5f))); //SW Trail
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(24.5f, 11.5f, 66.5f))); //SW Trail
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(23.5f, 11.5f, 66.5f))); //SW Trail

            // These nine silver coins all sit at height 10.5, spread around a center near X 52, Z
            // 45.
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(62.5f, 10.5f, 41.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(59.5f, 10.5f, 45.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(58.5f, 10.5f, 51.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(53.5f, 10.5f, 54.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(46.5f, 10.5f, 51.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(43.5f, 10.5f, 47.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(45.5f, 10.5f, 36.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(52.5f, 10.5f, 35.5f))); //Eastern Pathway
            blockCoins.Add(new BlockCoin(BlockCoinType.Silver, new Vector3(58.5f, 10.5f, 37.5f))); //Eastern Pathway
        }
	}
}
