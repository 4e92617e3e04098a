/*
 * Sky rendering for one planet. LoadContent must run before Draw to create the 500-unit skybox.
 * Draw renders it with back-face culling off, then restores the earlier rasterizer state but
 * leaves alpha blending on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TechCraftEngine.WorldEngine;

namespace AvatarGalaxy
{
	class CronusSkySystem : SkySystem
	{
		public Skybox outerSkyBox;
		public void LoadContent(ContentManager content)
		{
			outerSkyBox = new Skybox("Skyboxes/Cronus/Sky", content);
			outerSkyBox.size = 500f;
		}
		public void Update(GameTime gameTime)
		{

		}

		public void Draw(Matrix view, Matrix projection, Vector3 cameraPosition, Vector3 cameraDirection)
		{
			RasterizerState currentRasterizerState = GalaxyGame.getInstance().GraphicsDevice.RasterizerState;
			// With culling off, the faces seen from inside the box are drawn.
			GalaxyGame.getInstance().GraphicsDevice.RasterizerState = RasterizerState.CullNone;
			GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.AlphaBlend;

			outerSkyBox.Draw(view, projection, cameraPosition);

			GalaxyGame.getInstance().GraphicsDevice.RasterizerState = currentRasterizerState;
		}
	}
}
