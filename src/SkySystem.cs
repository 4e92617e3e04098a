/*
 * A sky renderer contract: load content, update each frame, and draw given view, projection,
 * camera position and camera direction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace AvatarGalaxy
{
    public interface SkySystem
    {
        void LoadContent(ContentManager content);
        void Update(GameTime gameTime);
        void Draw(Matrix view, Matrix projection, Vector3 cameraPosition, Vector3 cameraDirection);
    }
}
