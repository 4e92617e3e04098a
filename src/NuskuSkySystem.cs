/*
 * Draws a layered sky: a 500-unit outer box, a shared noise box and a 200-unit cloud box, in that
 * order, with alpha blending and no culling. LoadContent must run before Draw, and Update does
 * nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarGalaxy
{
	class NuskuSkySystem : SkySystem
	{
		public Skybox outerSkyBox;
		public Skybox cloudsSkyBox;

		public void LoadContent(ContentManager content)
		{
			this.outerSkyBox = new Skybox ("Skyboxes/Nusku/Sky", content);
			this.outerSkyBox.size = 500;
			this.cloudsSkyBox = new Skybox ("Skyboxes/Nusku/Clouds", content);
			this.cloudsSkyBox.size = 200;
		}

		public void Update(GameTime gameTime)
		{

		}

		public void Draw(Matrix view, Matrix projection, Vector3 cameraPosition, Vector3 cameraDirection)
		{
            // The rasterizer state is saved and restored after drawing, but the blend state stays
            // AlphaBlend for whatever draws next.
            RasterizerState rasterizerState = GalaxyGame.getInstance().GraphicsDevice.RasterizerState;
            GalaxyGame.getInstance().GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.AlphaBlend;
			this.outerSkyBox.Draw(view, projection, cameraPosition);
            AssetLibrary.noiseSkyBox.Draw(view, projection, cameraPosition);
			this.cloudsSkyBox.Draw(view, projection, cameraPosition);
            GalaxyGame.getInstance().GraphicsDevice.RasterizerState = rasterizerState;
        }
    }
}
