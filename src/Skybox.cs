/*
 * Draws a sky around the camera as a cube model textured with a cube map through a custom effect.
 * The constructor loads the model, the given cube texture and the effect from content. Draw gives
 * every mesh part the sky effect and sets its matrices, texture and camera position, placing the
 * cube, scaled by size, on the camera so the sky never gets nearer as the viewer moves.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
    public class Skybox
    {
        private Model skyBox;
        private TextureCube skyBoxTexture;
        private Effect skyBoxEffect;
        public float size = 50.0f;

        /// <summary>
        /// The texture argument is a content asset name for a cube map; the cube model and effect
        /// names are fixed.
        /// </summary>
        public Skybox(String texture, ContentManager Content)
        {
            skyBox = Content.Load<Model>("Skyboxes/cube");
            skyBoxTexture = Content.Load<TextureCube>(texture);
            skyBoxEffect = Content.Load<Effect>("Skyboxes/SkyboxEffect");
        }

        public void Draw(Matrix view, Matrix projection, Vector3 cameraPosition)
        {
            foreach (EffectPass pass in skyBoxEffect.CurrentTechnique.Passes)
            {
                foreach (ModelMesh mesh in skyBox.Meshes)
                {
                    foreach (ModelMeshPart meshPart in mesh.MeshParts)
                    {
                        // The effect is assigned to every part on each draw, replacing whatever
                        // effect the model was loaded with.
                        meshPart.Effect = skyBoxEffect;

                        // The cube is scaled by size and centred on the camera, so with size 50 it
                        // stays 50 times its model size around the viewer.
                        meshPart.Effect.Parameters["World"].SetValue(Matrix.CreateScale(size) * Matrix.CreateTranslation(cameraPosition));
                        meshPart.Effect.Parameters["View"].SetValue(view);
                        meshPart.Effect.Parameters["Projection"].SetValue(projection);
                        // Each of these parameter names must exist in SkyboxEffect for its value
                        // to be set.
                        meshPart.Effect.Parameters["SkyBoxTexture"].SetValue(skyBoxTexture);
                        meshPart.Effect.Parameters["CameraPosition"].SetValue(cameraPosition);
                    }
                    mesh.Draw();
                }
            }
        }

    }
}
