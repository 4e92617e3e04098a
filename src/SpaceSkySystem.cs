/*
 * Draws a layered space sky, then two billboarded cloud sprites. LoadContent must run before Draw
 * because it creates the three skyboxes and both cloud effects, which start out null. Draw
 * disables culling for the skyboxes and restores the previous rasterizer state afterwards. It then
 * positions each cloud with its own BasicEffect and draws the cloud through a separate SpriteBatch
 * pass using that effect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using com.obmefen.axe;

namespace AvatarGalaxy
{
    public class SpaceSkySystem : SkySystem
    {
        public Skybox outerSkyBox;
        public Skybox cloudsSkyBox;
        public Skybox floatingIslandSkyBox;

        public void LoadContent(ContentManager content)
        { 
            // Each skybox gets its own size: 500 for the outer shell, 100 for the clouds and 240
            // for the floating islands.
            outerSkyBox = new Skybox("Skyboxes/Space/Space", content);
            outerSkyBox.size = 500f;

            cloudsSkyBox = new Skybox("Skyboxes/Space/Clouds", content);
            cloudsSkyBox.size = 100f;

            floatingIslandSkyBox = new Skybox("Skyboxes/Space/FloatingIslands", content);
            floatingIslandSkyBox.size = 240f;

            // Texture and vertex colour are enabled so SpriteBatch can draw the cloud textures
            // through these effects with their tint.
            cloud1Effect = new BasicEffect(GalaxyGame.getInstance().GraphicsDevice);
            cloud1Effect.TextureEnabled = true;
            cloud1Effect.VertexColorEnabled = true;

            cloud2Effect = new BasicEffect(GalaxyGame.getInstance().GraphicsDevice);
            cloud2Effect.TextureEnabled = true;
            cloud2Effect.VertexColorEnabled = true;
        }

        public void Update(GameTime gameTime)
        {
        }

        public void Draw(Matrix view, Matrix projection, Vector3 cameraPosition, Vector3 cameraDirection)
        {

            // The current rasterizer state is saved so it can be put back once the skyboxes have
            // been drawn with culling off.
            RasterizerState rasterizerState = GalaxyGame.getInstance().GraphicsDevice.RasterizerState;
            GalaxyGame.getInstance().GraphicsDevice.RasterizerState = RasterizerState.CullNone;
            GalaxyGame.getInstance().GraphicsDevice.BlendState = BlendState.AlphaBlend;

            // Later layers are drawn over earlier ones with alpha blending, from the outer space
            // layer to the clouds last.
            outerSkyBox.Draw(view, projection, cameraPosition);
            floatingIslandSkyBox.Draw(view, projection, cameraPosition);
            AssetLibrary.noiseSkyBox.Draw(view, projection, cameraPosition);

            cloudsSkyBox.Draw(view, projection, cameraPosition);

            GalaxyGame.getInstance().GraphicsDevice.RasterizerState = rasterizerState;
            SpriteBatch cloudSpriteBatch = GalaxyGame.getInstance().spriteBatch;

            // Each cloud turns about the vertical axis to face the camera while staying upright at
            // its fixed world position.
            cloud1Effect.World = Matrix.CreateConstrainedBillboard(cloud1Position, cameraPosition, Vector3.Down, cameraDirection, cameraDirection);
            cloud1Effect.View = view;
            cloud1Effect.Projection = projection;

            cloud2Effect.World = Matrix.CreateConstrainedBillboard(cloud2Position, cameraPosition, Vector3.Down, cameraDirection, cameraDirection);
            cloud2Effect.View = view;
            cloud2Effect.Projection = projection;

            // DepthRead lets the clouds be hidden by nearer geometry without writing depth
            // themselves. The sprite scale of 0.7 or 0.5 is applied before the billboard world
            // matrix.
            cloudSpriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, cloud1Effect);
            cloudSpriteBatch.Draw(AssetLibrary.cloud1, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
            cloudSpriteBatch.End();

            cloudSpriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, cloud2Effect);
            cloudSpriteBatch.Draw(AssetLibrary.cloud2, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            cloudSpriteBatch.End();

        }

        /// <summary>
        /// Fixed world positions for the two cloud billboards, read each frame in Draw.
        /// </summary>
        Vector3 cloud1Position = new Vector3(450, 240, -150);
        BasicEffect cloud1Effect = null;
        Vector3 cloud2Position = new Vector3(-270, 150, 120);
        BasicEffect cloud2Effect = null;

    }
}
