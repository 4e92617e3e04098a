/*
 * Shared camera state: view and projection matrices, a position, a direction and a yaw angle
 * paired with a tween. set copies another camera's matrices and vector components into this one,
 * and Update does nothing here so subclasses can override it.
 */
using Microsoft.Xna.Framework;
using com.obmefen.axe;

namespace AvatarGalaxy
{
	public class BaseCamera
	{
		public float yawTweenRate = 0.01f;
		public Tween yawTween = new Tween (0, 0, 0.3f, new Function(new Function.MethodDelegate(com.obmefen.axe.Function.Linear)));
		
		public float yawSpeed = 0.014f;
		public float Yaw;

		public Vector3 Position = Vector3.Zero;

		public Vector3 Direction = Vector3.Zero;

		public Matrix View;
		public Matrix Projection;

		public void set(BaseCamera camera)
		{
			this.View = camera.View;
			this.Projection = camera.Projection;
			this.Position.X = camera.Position.X;
			this.Position.Y = camera.Position.Y;
			this.Position.Z = camera.Position.Z;

			this.Direction.X = camera.Direction.X;
			this.Direction.Y = camera.Direction.Y;
			this.Direction.Z = camera.Direction.Z;
		}

		public void adjustYaw(float delta)
		{
			// Example: delta 10 with yawTweenRate 0.01 restarts the tween so it ends 0.1 past the
			// new Yaw.
			this.Yaw += this.yawSpeed * delta * Settings.xzControl;
			this.yawTween.Reset();
			this.yawTween.Start = this.Yaw;
			this.yawTween.End = this.Yaw + (delta * this.yawTweenRate);
		}

		public virtual void Update(GameTime gameTime)
		{
		}
	}
}
