/*
 * Loads one skybox from content and draws it together with the shared noise skybox from
 * AssetLibrary, with culling switched off during the draw and the device's earlier rasterizer
 * state put back afterwards. LoadContent has to run before Draw, because outerSkyBox stays null
 * until then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace AvatarGalaxy
{
    class AntumSkySystem : SkySystem
    {
        public Skybox outerSkyBox;

        public void LoadContent(ContentManager content)
        {
            outerSkyBox = new Skybox("Skyboxes/Antum/Sky", content);
            outerSkyBox.size = 500;
        }

        public void Update(GameTime gameTime)
        {
        }

        public void Draw(Matrix view, Matrix projection, 
            Vector3 cameraPosition, Vector3 cameraDirection)
        {
            // The current rasterizer state is kept here and restored at the end. The blend state
            // set below is not restored, so AlphaBlend stays on after Draw returns.
            RasterizerState rasterizerState =GalaxyGame.getInstance().GraphicsDevice.RasterizerState;
            GalaxyGame.getInstance().GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.AlphaBlend;
            outerSkyBox.Draw(
                            view,
                            projection,
                            cameraPosition);
            AssetLibrary.noiseSkyBox.Draw(view, projection,
                cameraPosition);
            GalaxyGame.getInstance().GraphicsDevice.RasterizerState = rasterizerState;
        }
    }
}
