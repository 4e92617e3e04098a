/*
 * Positions a third-person camera behind the controlling player and keeps it clear of solid
 * blocks. Each Update either follows the player, placing the camera at a yaw-rotated offset from
 * the head, or, after setTransition or setTransitionAfterClip has armed six per-axis tweens,
 * glides the camera along them. It then probes blocks around the ideal camera spot, zooming in
 * while any are solid and zooming out again after a quiet delay. zOffset and yOffset are static,
 * so every instance shares one zoom distance and height; zoomIn, zoomOut and adjustHeight change
 * them, and the next Update reads them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TechCraftEngine.WorldEngine;
using com.obmefen.axe;
namespace AvatarGalaxy
{
    public class AutoAdjustingCamera : BaseCamera
    {

        public const float pitchSpeed = 1 / 90.0f;
        #region zoomCamera
        /// <summary>
        /// Transition endpoints: the yaw-rotated offset and its world point at the player's head;
        /// zoomOutDir and zoomOutPosition add extraOffset before rotating, so they sit further back
        /// and higher than the target.
        /// </summary>
        private Vector3 targetDir;
        private Vector3 zoomOutDir;
        private Vector3 targetPos;
        private Vector3 zoomOutPosition;
        /// <summary>
        /// All six tweens are built with the same arguments and are always reset and updated
        /// together, so Update checks only directionXTween to tell whether a transition is still
        /// running.
        /// </summary>
        private Tween directionXTween = new Tween(0, 2f, 0.3f, new Function(Function.In));
        private Tween directionYTween = new Tween(0, 2f, 0.3f, new Function(Function.In));
        private Tween directionZTween = new Tween(0, 2f, 0.3f, new Function(Function.In));
        private Tween positionXTween = new Tween(0, 2f, 0.3f, new Function(Function.In));
        private Tween positionYTween = new Tween(0, 2f, 0.3f, new Function(Function.In));
        private Tween positionZTween = new Tween(0, 2f, 0.3f, new Function(Function.In));
        /// <summary>
        /// zOffset moves within [Z_OFFSET_MIN, Z_OFFSET_MAX]: -7.5 is the farthest zoom and -0.4
        /// the nearest. Z_OFFSET_THRESH decides whether adjustHeight may raise or lower the camera.
        /// </summary>
        public static float Z_OFFSET_MIN = -7.5f, Z_OFFSET_MAX = -0.4f, Z_OFFSET_THRESH = -3.5f;
        private static float zOffset = Z_OFFSET_MIN;
        private static float yOffset = 0;


        public static Tween zCameraZoomTween = new Tween(0, 0, 0.4f);
        public static Tween yCameraZoomTween = new Tween(0, 0, 0.4f);
        public Vector3 OffsetLeft = new Vector3(1, 0, 0), OffsetRight = new Vector3(-1, 0, 0);
        public float cameraPitch = 0;
        #endregion
        bool looking = false;
        #region offsetCamera
        private static float viewAngle = MathHelper.ToRadians(45), nearClip = 0.1f, farClip = 1000.0f;
        private static Vector3 UP = new Vector3(0, 1, 0);
        private float camPitchLimit = MathHelper.ToRadians(10);
        #endregion

        /// <summary>
        /// Marking the tweens complete makes the first Update take the follow branch rather than
        /// tween from default values.
        /// </summary>
        public AutoAdjustingCamera()
            : base()
        {
            directionXTween.MakeComplete();
            directionYTween.MakeComplete();
            directionZTween.MakeComplete();
            positionXTween.MakeComplete();
            positionYTween.MakeComplete();
            positionZTween.MakeComplete();
        }

        public float zoomDelayCounter = 0;
        /// <summary>
        /// Milliseconds with no block contact before zoomOut starts being applied each frame.
        /// </summary>
        public const float zoomOutDelay = 1 * 1800;
        public static Vector3 extraOffset = new Vector3(0, 2, -5);
        /// <summary>
        /// Built from the static offsets at construction; Update and both transition methods
        /// overwrite Y and Z with the current values before using it.
        /// </summary>
        public Vector3 ThirdPersonOffset = new Vector3(0, yOffset, zOffset);

        /// <summary>
        /// Arms a transition that starts pulled back by extraOffset and settles at the normal
        /// follow spot for the current Yaw. For example, with Yaw 0 the offset is not rotated, so
        /// the camera glides from head + (0, 2, offset Z - 5) to head + (0, 0, offset Z).
        /// </summary>
        public void setTransition()
        {
            Player player = GalaxyGame.getInstance().controllingPlayer;
            Matrix body = Matrix.CreateRotationY(Yaw);

            ThirdPersonOffset.Z = zOffset;
            ThirdPersonOffset.Y = yOffset;

            targetDir = Vector3.Transform(ThirdPersonOffset, body);
            zoomOutDir = Vector3.Transform(ThirdPersonOffset + extraOffset, body);
            targetPos = targetDir + player.HeadPosition;
            zoomOutPosition = zoomOutDir + player.HeadPosition;

            //  zoom in by default
            directionXTween.Start = Direction.X;
            directionXTween.End = targetDir.X;

            directionYTween.Start = Direction.Y;
            directionYTween.End = targetDir.Y;

            directionZTween.Start = Direction.Z;
            directionZTween.End = targetDir.Z;

            positionXTween.Start = zoomOutPosition.X;
            positionXTween.End = targetPos.X;

            positionYTween.Start = zoomOutPosition.Y;
            positionYTween.End = targetPos.Y;

            positionZTween.Start = zoomOutPosition.Z;
            positionZTween.End = targetPos.Z;

            // Reset restarts the tweens, so Update takes the tween branch until directionXTween
            // finishes.
            directionXTween.Reset();
            directionYTween.Reset();
            directionZTween.Reset();
            positionXTween.Reset();
            positionYTween.Reset();
            positionZTween.Reset();
        }

        /// <summary>
        /// Like setTransition, but the position tween starts from where the camera is now instead
        /// of the pulled-back point.
        /// </summary>
        public void setTransitionAfterClip()
        {
            Player player = GalaxyGame.getInstance().controllingPlayer;
            Matrix body = Matrix.CreateRotationY(Yaw);

            ThirdPersonOffset.Z = zOffset;
            ThirdPersonOffset.Y = yOffset;
            targetDir = Vector3.Transform(ThirdPersonOffset, body);
            targetPos = targetDir + player.HeadPosition;

            //  zoom in by default
            directionXTween.Start = Direction.X;
            directionXTween.End = targetDir.X;

            directionYTween.Start = Direction.Y;
            directionYTween.End = targetDir.Y;

            directionZTween.Start = Direction.Z;
            directionZTween.End = targetDir.Z;


            positionXTween.Start = Position.X;
            positionXTween.End = targetPos.X;

            positionYTween.Start = Position.Y;
            positionYTween.End = targetPos.Y;

            positionZTween.Start = Position.Z;
            positionZTween.End = targetPos.Z;

            directionXTween.Reset();
            directionYTween.Reset();
            directionZTween.Reset();
            positionXTween.Reset();
            positionYTween.Reset();
            positionZTween.Reset();
        }

        bool cameraClipped = false;
        bool touchingAnywhere = false;
        Vector3 betweenPosition = Vector3.Zero;
        Vector3 directionNorm = new Vector3();
        /// <summary>
        /// Caps the steps blockBetween takes along a long camera-to-player line.
        /// </summary>
        int MAX_CHECKS = 100;
        int checkCounter = 0;

        /// <summary>
        /// 3300 ms between flips of autoYaw.
        /// </summary>
        public float cameraYawChangeTime = 1.1f * 3000;
        public float cameraYawChangeCount = 0;
        public float autoYaw = .8f;

        public override void Update(GameTime gameTime)
        {
            touchingAnywhere = false;
            bool cameraClipped = GalaxyGame.getInstance().gameManager.currentPlanet.world.BlockAtPoint(Position) != BlockType.Air ? true : false;
            Player player = GalaxyGame.getInstance().controllingPlayer;
            cameraYawChangeCount += gameTime.ElapsedGameTime.Milliseconds;
            // Once the accumulated time passes the limit, autoYaw flips between 0.8 and -0.8 and
            // the count restarts from zero.
            if (cameraYawChangeCount > cameraYawChangeTime)
            {
                cameraYawChangeCount = 0;
                if (autoYaw < 0)
                {
                    autoYaw = .8f;
                }
                else
                {
                    autoYaw = -.8f;
                }
            }

            #region yawTween
            // While the inherited yawTween runs, it drives Yaw, and the rotation below picks up
            // the new angle in the same frame.
            if (!yawTween.IsComplete())
            {
                yawTween.Update(gameTime);
                Yaw = yawTween.Value;
            }

            #endregion
            ThirdPersonOffset.Z = zOffset;
            ThirdPersonOffset.Y = yOffset;
            
            if (directionXTween.IsComplete())
            {
                Matrix body = Matrix.CreateRotationY(Yaw);
                Direction = Vector3.Transform(ThirdPersonOffset, body);
                // Below the height threshold Direction still follows Yaw, but Position keeps its
                // last value.
                if (player.HeadPosition.Y > Constants.Y_THRESHHOLD)
                {
                    Position = Direction + player.HeadPosition;
                }
            }
            else
            {
                directionXTween.Update(gameTime);
                directionYTween.Update(gameTime);
                directionZTween.Update(gameTime);
                positionXTween.Update(gameTime);
                positionYTween.Update(gameTime);
                positionZTween.Update(gameTime);

                Direction.X = directionXTween.Value;
                Direction.Y = directionYTween.Value;
                Direction.Z = directionZTween.Value;

                Position.X = positionXTween.Value;
                Position.Y = positionYTween.Value;
                Position.Z = positionZTween.Value;
            }


            Viewport vp = GalaxyGame.getInstance().GraphicsDevice.Viewport;
            // The float cast prevents integer division; 1280×720 gives about 1.78.
            float aspectRatio = vp.Width / (float)vp.Height;

            View = Matrix.CreateLookAt(Position, player.HeadPosition, Vector3.Up);

            Projection = Matrix.CreatePerspectiveFieldOfView(viewAngle, aspectRatio, nearClip, farClip);

            // Gives the avatar renderer the same projection so the avatar matches the world view.
            if (player.avatarRenderer != null)
            {
                player.avatarRenderer.Projection = Projection;
            }

            // Uses the ideal spot (Direction + head), not Position, so the probe does not lag
            // behind a running tween.
            Vector3 position = Direction + player.HeadPosition;
            /*
             * making sure camera doesnt rotate through a block
             */
            World world = GalaxyGame.getInstance().gameManager.currentPlanet.world;
            // Tests the spot itself and its neighbours one unit left, right, up, forward and
            // backward. There is no downward probe.
            bool touchingLeft = world.SolidAtPoint(position + Vector3.Left);
            bool touchingRight = world.SolidAtPoint(position + Vector3.Right);
            bool touchingUp = world.SolidAtPoint(position + Vector3.Up);
            bool touchingMid = world.SolidAtPoint(position);
            bool touchingFoward = world.SolidAtPoint(position + Vector3.Forward);
            bool touchingBackward = world.SolidAtPoint(position + Vector3.Backward);
            touchingAnywhere = touchingLeft || touchingRight || touchingMid || touchingUp || touchingFoward || touchingBackward;

            // Contact zooms in by 0.175 per frame and restarts the quiet timer. Otherwise zoomOut
            // moves 0.045 per frame. Going from -0.4 back to -7.5 therefore takes about 158
            // frames.
            if (touchingAnywhere)
            {
                zoomDelayCounter = 0;
                zoomIn(3.5f);
            }
            else
            {
                zoomDelayCounter += gameTime.ElapsedGameTime.Milliseconds;
                // The counter is not reset here, so once past the delay zoomOut keeps running
                // every frame until contact or the minimum.
                if (zoomDelayCounter > zoomOutDelay)
                {

                    zoomOut(.9f);
                }
            }

            // looking holds true only from an adjustHeight call until the end of the next Update.
            looking = false;






        }



        /// <summary>
        /// Returns true if the camera point, or any of up to 100 unit steps from it toward the
        /// player that stop short of the player, hits a non-air block.
        /// </summary>
        public bool blockBetween(Vector3 playerPosition, Vector3 cameraPosition, World blockWorld)
        {
            // A camera point inside any non-air block counts as blocked straight away.
            if (blockWorld.BlockAtPoint(cameraPosition) != BlockType.Air)
            {
                return true;
            }
            else
            {
                checkCounter = 0;
                betweenPosition = cameraPosition;
                // When the camera sits on the player, the distance is 0 and the loop never runs,
                // so the undefined normalized direction is never used.
                directionNorm = playerPosition - cameraPosition;
                directionNorm.Normalize();
                // One step before the loop and one at its top mean the first point checked lies
                // two units from the camera.
                betweenPosition += directionNorm;
                float distance = Vector3.Distance(cameraPosition, playerPosition);
                // For a distance of 7.5, checkCounter runs 0–5, so points 2, 3, 4, 5, 6 and 7
                // units from the camera are checked.
                while (checkCounter < MAX_CHECKS && checkCounter + 2 < distance)
                {
                    checkCounter++;
                    betweenPosition += directionNorm;
                    if (blockWorld.BlockAtPoint(betweenPosition) != BlockType.Air)
                    {
                        return true;
                    }
                }
                return false;
            }
        }







        public void zoomOut(float delta)
        {
            // zOffset only moves while it is above the minimum, so the last step can pass it by up
            // to 0.045 × delta.
            if (zOffset > Z_OFFSET_MIN)
            {
                zOffset -= .05f * delta;
            }
        }

        public void zoomIn(float delta)
        {
            // An overshoot past Z_OFFSET_MAX is clamped on the next call. For example, -0.5 +
            // 0.175 gives -0.325, and the next call sets it to -0.4.
            if (zOffset < Z_OFFSET_MAX)
            {
                zOffset += .05f * delta;
            }
            else if (zOffset > Z_OFFSET_MAX)
            {
                zOffset = Z_OFFSET_MAX;
            }

            // Closer than the threshold, height control is off, so the height snaps back to
            // normal.
            if (zOffset > Z_OFFSET_THRESH)
            {
                yOffset = Y_OFFSET_NORMAL;
            }
        }

        public const float Y_OFFSET_MIN = -0.9f;
        public const float Y_OFFSET_MAX = 5f;
        public const float Y_OFFSET_NORMAL = 0f;
        public const float Y_OFFSET_BUFF = 0.1f;

        public void adjustHeight(float delta)
        {
            // Height moves only when zoomed out beyond the threshold. Nearer in, it is forced to
            // normal.
            if (zOffset < Z_OFFSET_THRESH)
            {
                looking = true;
                // Settings.yControl is toggled between 1 and -1 by the options screen, which
                // inverts the direction. With delta 2 and inversion, yOffset drops by 0.1, then is
                // clamped to [-0.9, 5].
                yOffset += .05f * delta * Settings.yControl;
                if (yOffset < Y_OFFSET_MIN)
                {
                    yOffset = Y_OFFSET_MIN;
                }
                else if (yOffset > Y_OFFSET_MAX)
                {
                    yOffset = Y_OFFSET_MAX;
                }
            }
            else
            {
                yOffset = Y_OFFSET_NORMAL;
            }


        }



    }

}
