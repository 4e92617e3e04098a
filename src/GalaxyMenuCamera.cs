using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using com.dreamwagon.axe;

namespace AvatarGalaxy
{
    /// <summary>
    /// Game camera that zooms in on the object it is attached to.
    /// </summary>
    public class GalaxyMenuCamera : BaseCamera
    {
        // the position of the laptop screen the camera looks at
        private static Vector3 LAPTOP_SCREEN_POSITION = new Vector3(52.9f, 25.5f, 48.0f);

        // the optimal position in front of the laptop screen to see it best
        private static Vector3 LAPTOP_SCREEN_VIEW_POSITION = new Vector3(52.9f, 25.62f, 47.2f);

        private static float duration = 0.4f; // transition to the laptop screen view in seconds

        /// <summary>
        /// The tweens start empty, with zero duration, and only take real values when setCameraEnd
        /// is called.
        /// </summary>
        public Tween transitionTweenX = new Tween(0, 0, 0, new Function(Function.In));
        public Tween transitionTweenY = new Tween(0, 0, 0, new Function(Function.In));
        public Tween transitionTweenZ = new Tween(0, 0, 0, new Function(Function.In));

        private static float nearClip = 0.1f;  // don't render objects closer than this value
        private static float farClip = 1000.0f; // don't render objects beyond this value
        private static float viewAngle = MathHelper.ToRadians(45);


        /// <summary>
        /// Prepares the camera to transition from its present postion to the
        /// laptop screen
        /// </summary>
        public void setCameraEnd()
        {
            // Starts from wherever the camera is now, so calling it mid-transition restarts
            // smoothly from the current spot.
            transitionTweenX.Start = Position.X;
            transitionTweenY.Start = Position.Y;
            transitionTweenZ.Start = Position.Z;
            transitionTweenX.End = LAPTOP_SCREEN_VIEW_POSITION.X;
            transitionTweenY.End = LAPTOP_SCREEN_VIEW_POSITION.Y;
            transitionTweenZ.End = LAPTOP_SCREEN_VIEW_POSITION.Z;

            transitionTweenX.Duration = duration;
            transitionTweenY.Duration = duration;
            transitionTweenZ.Duration = duration;

            // Reset must follow setting Start, End and Duration so the new values take effect from
            // time zero.
            transitionTweenX.Reset();
            transitionTweenY.Reset();
            transitionTweenZ.Reset();

        }

        /// <summary>
        /// Transition the camera from its present position to the computer
        /// screen position
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            transitionTweenX.Update(gameTime);
            transitionTweenY.Update(gameTime);
            transitionTweenZ.Update(gameTime);

            // All three tweens share one duration and are updated together, so X's state stands
            // for all. Once complete, the exact target is used so the final position carries no
            // leftover error.
            if (!transitionTweenX.IsComplete())
            {
                Position.X = transitionTweenX.Value;
                Position.Y = transitionTweenY.Value;
                Position.Z = transitionTweenZ.Value;
            }
            else
            {
                Position.X = LAPTOP_SCREEN_VIEW_POSITION.X;
                Position.Y = LAPTOP_SCREEN_VIEW_POSITION.Y;
                Position.Z = LAPTOP_SCREEN_VIEW_POSITION.Z;
            }

            // Projection is rebuilt every frame from the current viewport, so a resize changes the
            // aspect ratio at once, e.g. 1280/720 gives about 1.78.
            Viewport vp = GalaxyGame.getInstance().GraphicsDevice.Viewport;
            float width = (float)vp.Width;
            float height = (float)vp.Height;
            float aspectRatio = width / height;

            Projection = Matrix.CreatePerspectiveFieldOfView(viewAngle, aspectRatio, nearClip, farClip);

            // The camera ends 0.8 units in front of the screen point along Z and 0.12 above it,
            // looking slightly down at it.
            View = Matrix.CreateLookAt(Position, LAPTOP_SCREEN_POSITION, Vector3.Up);

        }
    }
}
