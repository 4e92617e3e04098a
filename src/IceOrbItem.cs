/*
 * A throwable ice orb held in the avatar's right-hand prop bone. Throw places it at the hand and
 * gives it a flat velocity based on the avatar's yaw. Draw both moves and renders the orb, so it
 * only moves while it is being drawn. Each draw it either homes, flies out under the boomerang
 * tween, or flies back until it is close enough to count as held, and it emits an ice particle
 * wherever it is.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using com.obmefen.axe;

namespace AvatarGalaxy
{
	public class IceOrbItem : ThrowableItem
	{
		public IceOrbItem()
		{
			// Completing the tween here keeps a fresh orb from flying out before its first throw.
			boomarangTween.MakeComplete();
			Id = 2;
			model = AssetLibrary.iceOrb;
			Offset = new Vector3(-0.01f, 0f, 0.01f);
			DefaultRotation = new Vector3(0, 0, 0);
			Scale = 0.04f;
			BoneBinding = AvatarBone.PropRight;
		}
	
		public override void Throw(Player player)
		{
			AudioManager.Play(AvatarGalaxyAudio.IceOrb);
			boomarangTween.Reset();
			inHand = false;
			Matrix bone = player.bonesWorldSpace[(int)BoneBinding]; //the player's hand, so extrapolate from there, from start of throw to regaining position
			worldPosition = Vector3.Transform(Vector3.Zero, bone); //the hand position, now start velocity from here
			Position = worldPosition;
			Velocity = Vector3.Zero;
			// Yaw 0 gives a velocity of (0, 0, -speed); a yaw of half pi gives (-speed, 0, 0).
			Velocity.X = -(float)System.Math.Sin(player.AvatarYaw) * speed;
			Velocity.Z = -(float)System.Math.Cos(player.AvatarYaw) * speed;
		}
		
		public override void Draw(GameTime gameTime, Player player, Matrix view, Matrix projection)
		{
			Matrix bone = player.bonesWorldSpace[(int)BoneBinding];
			Vector3 handPosition = Vector3.Transform(Vector3.Zero, bone);
			if (seeking) { //Homing Device Seeking Logic Only
				Position += SeekVelocity;
			} else if (!boomarangTween.IsComplete()) {
				boomarangTween.Update(gameTime);
				Position += Velocity * boomarangTween.Value;
			} else if (!inHand) {
				// Each draw closes a tenth of the remaining gap, for example 1.0 then 0.9 then
				// 0.81, so the orb slows as it nears the hand.
				Velocity = (handPosition - Position) * 0.1f;
				Position += Velocity;
				float distance = Vector3.Distance(Position, handPosition);
				if (distance < positionBuffer) {
					inHand = true;
				}
			}
			if (inHand) {
				worldPosition = handPosition;
				DrawInHand(gameTime, player, view, projection);
			} else {
				// The bobbing tween restarts when it finishes, so the Y offset keeps looping while
				// the orb is out of the hand.
				erraticTweenY.Update(gameTime);
				if (erraticTweenY.IsComplete()) {
					erraticTweenY.Reset();
				}
				ErraticOffset.Y = erraticTweenY.Value;
				worldPosition = Position + ErraticOffset;
				Matrix worldMat = Matrix.CreateScale(Scale) * 
					Matrix.CreateTranslation(worldPosition);
				foreach (ModelMesh mesh in model.Meshes) {
					foreach (BasicEffect effect in mesh.Effects) {
						effect.EnableDefaultLighting();
						effect.World = worldMat;
						effect.View = view;
						effect.Projection = projection;
					}
					mesh.Draw();
				}
			}
			ParticleSystemManager.particleSystems[(int)ParticleSystemType.IceAura].AddParticle(worldPosition, Vector3.Zero);
		}
	}
}
