/*
 * A camera that moves from its current position to a set end point over a given duration while
 * always looking at an NPC, using one tween per axis. Until setCameraEnd is called, the tweens
 * have zero start, end and duration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;

namespace AvatarGalaxy
{
	public class NpcPanCamera : BaseCamera
	{
		private static float nearClip = 0.1f;
		private static float farClip = 1000f;
		private static float viewAngle = MathHelper.ToRadians(45);
		// Offset of the player from our target position.
		public static Vector3 PAN_OFFSET = new Vector3(0f, -0.2f, -2f);
		public Tween transitionTweenX = new Tween(0f, 0f, 0f, new Function(Function.PingPong));
		Tween transitionTweenY = new Tween(0f, 0f, 0f, new Function(Function.PingPong));
		Tween transitionTweenZ = new Tween(0f, 0f, 0f, new Function(Function.PingPong));
		private Vector3 npcPosition;
		public void setCameraEnd(Vector3 end, float duration, Vector3 npcPosition)
		{
			this.npcPosition = npcPosition;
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
			// Only the X tween is checked, but all three share one duration and are updated
			// together, so they finish and restart together and the pan keeps repeating.
			if (transitionTweenX.IsComplete()) {
				transitionTweenX.Reset();
				transitionTweenY.Reset();
				transitionTweenZ.Reset();
			}
			transitionTweenX.Update(gameTime);
			transitionTweenY.Update(gameTime);
			transitionTweenZ.Update(gameTime);
			Position.X = transitionTweenX.Value;
			Position.Y = transitionTweenY.Value;
			Position.Z = transitionTweenZ.Value;
			Viewport viewport = GalaxyGame.getInstance().GraphicsDevice.Viewport;
			// The projection is rebuilt every frame from the current viewport; for example, 1280
			// by 720 gives an aspect ratio of about 1.78.
			float aspectRatio = (float)viewport.Width / (float)viewport.Height;	
			Projection = Matrix.CreatePerspectiveFieldOfView(viewAngle, aspectRatio, nearClip, farClip);
			View = Matrix.CreateLookAt(Position, npcPosition, Vector3.Up);
		}
	}
}
