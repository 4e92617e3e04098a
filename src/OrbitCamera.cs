using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AvatarGalaxy
{
	/// <summary>
	/// Camera that orbits around a focus position
	/// </summary>
	public class OrbitCamera : BaseCamera
	{
		private static float nearClip = 0.1f;
		private static float farClip = 1000.0f;

		private static float viewAngle = MathHelper.ToRadians(45.0f);

		public Vector3 OffsetLeft = new Vector3(1.0f, 0.0f, 0.0f);
		public Vector3 OffsetRight = new Vector3(-1.0f, 0.0f, 0.0f);

		public const float pitchSpeed = 0.1f;
		
		private static Vector3 UP = new Vector3(0.0f, 1.0f, 0.0f);
		
		public Vector3 focusPosition = Constants.HOME_WORLD_LOOK_POS;

		//Reset all of the camera parameters to their default values on contruction
		public OrbitCamera()
		{
			// yawSpeed and pitchSpeed are degrees turned per Update call, not per second, so the
			// orbit speed follows the frame rate. At 60 updates a second, 0.22 gives 13.2 degrees
			// a second. The rotation is about the world origin, not focusPosition, and the Z turn
			// keeps accumulating each call.
			yawSpeed = 0.22f;
			Position = new Vector3(40f, 70f, 0f);
		}

		/// <summary>
		/// Update the camera
		/// </summary>
		/// <param name="gameTime">GameTime</param>
		public override void Update(GameTime gameTime)
		{
			// Create rotation matrix, which will rotate the camera position around the origin...
			Matrix rotation = Matrix.CreateRotationY(MathHelper.ToRadians(yawSpeed)) * Matrix.CreateRotationZ(MathHelper.ToRadians(pitchSpeed));
			// ...and orbit around that
			Position = Vector3.Transform(Position, rotation);
            
			Viewport viewport = GalaxyGame.getInstance().GraphicsDevice.Viewport;
			// Both sides are cast so the division is not integer: 1280 / 720 would be 1, while as
			// floats it is about 1.78. The projection is rebuilt every frame, so viewport changes
			// are picked up.
			float aspectRatio = (float)viewport.Width / (float)viewport.Height;
			this.Projection = Matrix.CreatePerspectiveFieldOfView(viewAngle, aspectRatio, nearClip, farClip);
			// The view always aims at focusPosition, whatever point the camera is orbiting.
			this.View = Matrix.CreateLookAt(Position, focusPosition, Microsoft.Xna.Framework.Vector3.Up);
		}
	}
}
