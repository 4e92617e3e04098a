// Replacement for TechCraftEngine's camera: the view and projection the block world draws with,
// copied in by the game every frame.
using Microsoft.Xna.Framework;

namespace TechCraftEngine.Cameras
{
    public class Camera
    {
        public Matrix View { get; set; } = Matrix.Identity;
        public Matrix Projection { get; set; } = Matrix.Identity;

        public Vector3 Position { get; private set; }

        public Vector3 SetPosition
        {
            set { Position = value; }
        }
    }
}
