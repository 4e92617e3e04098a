// Replacement for TechCraftEngine's arc-ball camera: a camera looking down at the middle of the
// block world until the game copies its own view into it.
using Microsoft.Xna.Framework;

namespace TechCraftEngine.Cameras
{
    public class ArcBallCamera : Camera
    {
        public ArcBallCamera(TechCraftGame game)
        {
            float aspectRatio = game.GraphicsDevice.Viewport.AspectRatio;
            Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, aspectRatio, 0.1f, 1000f);
            SetPosition = new Vector3(0, 64, 0);
            View = Matrix.CreateLookAt(Position, new Vector3(64, 0, 64), Vector3.Up);
        }
    }
}
