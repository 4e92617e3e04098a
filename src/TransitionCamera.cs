/*
 * Moves a camera from its current position to a target point over a set duration, using one tween
 * per axis with Sqrt easing, while always aiming at the controlling player's head. setCameraEnd
 * starts a move. Update then advances the tweens and rebuilds projection and view every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace AvatarGalaxy
{
    public class TransitionCamera : BaseCamera
    {
        /// <summary>
        /// The three tweens always share start, end and duration, so the X tween alone stands in
        /// for the completion of the whole move.
        /// </summary>
        public com.obmefen.axe.Tween transitionTweenX = new com.obmefen.axe.Tween(0.0f, 0.0f, 0.0f, new com.obmefen.axe.Function(new com.obmefen.axe.Function.MethodDelegate(com.obmefen.axe.Function.Sqrt)));
        private com.obmefen.axe.Tween transitionTweenY = new com.obmefen.axe.Tween(0.0f, 0.0f, 0.0f, new com.obmefen.axe.Function(new com.obmefen.axe.Function.MethodDelegate(com.obmefen.axe.Function.Sqrt)));
        private com.obmefen.axe.Tween transitionTweenZ = new com.obmefen.axe.Tween(0.0f, 0.0f, 0.0f, new com.obmefen.axe.Function(new com.obmefen.axe.Function.MethodDelegate(com.obmefen.axe.Function.Sqrt)));

        private static float nearClip = 0.1f;
        private static float farClip = 1000f;
        private static float viewAngle = MathHelper.ToRadians(45f);

        /// <summary>
        /// The start is taken from the present Position, so a new move begins wherever the camera
        /// is, even mid-transition. Reset restarts all three tweens from time zero.
        /// </summary>
        public void setCameraEnd(Vector3 end, float duration)
        {
            transitionTweenX.Start = Position.X;
            transitionTweenY.Start = Position.Y;
            transitionTweenZ.Start = Position.Z;
            transitionTweenX.End = end.X;
            transitionTweenY.End = end.Y;
            transitionTweenZ.End = end.Z;
            transitionTweenX.Duration = duration;
            transitionTweenY.Duration = duration;
            transitionTweenZ.Duration = duration;

            transitionTweenX.Reset();
            transitionTweenY.Reset();
            transitionTweenZ.Reset();
        }

        public override void Update(GameTime gameTime)
        {

            // Y and Z have the same duration as X, so they finish together. After completion,
            // Position keeps its last tweened values.
            if (!transitionTweenX.IsComplete())
            {
                transitionTweenX.Update(gameTime);
                transitionTweenY.Update(gameTime);
                transitionTweenZ.Update(gameTime);

                Position.X = transitionTweenX.Value;
                Position.Y = transitionTweenY.Value;
                Position.Z = transitionTweenZ.Value;
            }

            Viewport viewport = GalaxyGame.getInstance().GraphicsDevice.Viewport; //Viewport is needed for fov
            // For example, a 1280x720 viewport gives 1280 / 720 ≈ 1.78. The float cast prevents
            // integer division.
            float aspectRatio = viewport.Width / (float)viewport.Height; //Get the aspect ratio
            Projection = Matrix.CreatePerspectiveFieldOfView(viewAngle, aspectRatio, nearClip, farClip); //Set the projection
            
            Player controller = GalaxyGame.getInstance().controllingPlayer; //Get the player we are controlling
            // The view is rebuilt even when the camera is not moving, so it keeps tracking the
            // head as the player moves.
            View = Matrix.CreateLookAt(Position, controller.HeadPosition, Vector3.Up); //Create the lookAt matrix for our view
        }
    }
}
