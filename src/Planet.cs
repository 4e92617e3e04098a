/*
 * Abstract base that each planet extends. Subclasses load content, update, draw and place coins.
 * This class holds the shared coin, enemy and building-bound lists, the world and the sky, plus
 * helpers that run every coin's Update or Draw in list order. getStartPostion needs a subclass to
 * set startPositions first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TechCraftEngine.WorldEngine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace AvatarGalaxy
{
	public abstract class Planet
	{
		static Random random = new Random();

		/// <summary>
		/// Null until a subclass assigns it, and getStartPostion then throws a
		/// NullReferenceException; an empty array throws an IndexOutOfRangeException, since Next(0)
		/// returns 0.
		/// </summary>
		public Vector3[] startPositions = null;

		public bool isHome = false;

		public List<BlockCoin> blockCoins = new List<BlockCoin>();

		public List<Enemy> enemies = new List<Enemy>();

		//The area of the map that the building section takes up.
		public List<com.obmefen.axe.Bound3f> buildingBounds = new List<com.obmefen.axe.Bound3f>();

		public Texture2D cubeSkins;

		public SkySystem skySystem;

		public World world;

		public PlanetType planetType;

        public abstract void InitializeBlockCoins();

		public abstract void LoadContent(ContentManager content);

		public abstract void Update(GameTime gameTime);

		public abstract void Draw(GameTime gameTime, Matrix view, Matrix projection, Vector3 cameraPosition, Vector3 cameraDirection);

		public Vector3 getStartPostion()
		{
			// With four positions, Next(4) returns 0 to 3, so each position is equally likely.
			return startPositions[random.Next(startPositions.Length)];
		}

		/// <summary>
		/// Updates the BlockCoins
		/// </summary>
		/// <param name="gameTime">GameTime</param>
		public void UpdateBlockCoins(GameTime gameTime)
		{
			for (int i = 0; i < blockCoins.Count; i++)
			{
				blockCoins[i].Update(gameTime);
			}
		}


		/// <summary>
		/// Draws all of the BlockCoins
		/// </summary>
		/// <param name="gameTime">GameTime</param>
		/// <param name="view">View</param>
		/// <param name="projection">Projection</param>
		public void DrawBlockCoins(GameTime gameTime, Matrix view, Matrix projection)
		{
			for (int i = 0; i < blockCoins.Count; i++)
			{
				blockCoins[i].Draw(gameTime, view, projection);
			}
		}

	}
}
