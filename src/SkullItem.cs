/*
 * A skull prop drawn in the right-hand prop bone of a DesertShark, giving off a smoke particle at
 * that bone each time it is drawn.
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
	public class SkullItem : Item
	{
		/// <summary>
		/// SCALE is shared by every skull and copied into Scale at construction, so changing it
		/// only affects skulls created afterwards.
		/// </summary>
		public static float SCALE = 0.001f;
		public SkullItem()
		{
			model = AssetLibrary.Skull;
			Offset = new Vector3(-0.01f, 0f, 0.01f);
			DefaultRotation = new Vector3(0, 0, 0);
			Scale = SCALE;
			BoneBinding = AvatarBone.PropRight;
			DefaultRotation.Z = Constants.PIOV2;
		}
		
		public void Draw(GameTime gameTime, DesertShark shark, Matrix view, Matrix projection)
		{
			Matrix bone = shark.bonesWorldSpace[(int)BoneBinding];
			Vector3 worldPosition = Vector3.Transform(Vector3.Zero, bone);
			ParticleSystemManager.particleSystems[(int)ParticleSystemType.SkullSmoke].AddParticle(worldPosition, Vector3.Zero);
			// Scale first, then rotations about X, Y and Z, then Offset, all in the bone's local
			// space; multiplying by the bone's world matrix below places the result on the shark.
			WorldOffset = 
				Matrix.CreateScale(Scale) * 
				Matrix.CreateRotationX(DefaultRotation.X) * 
				Matrix.CreateRotationY(DefaultRotation.Y) * 
				Matrix.CreateRotationZ(DefaultRotation.Z) *
				Matrix.CreateTranslation(Offset.X, Offset.Y, Offset.Z);
			
			foreach (ModelMesh mesh in model.Meshes) {
				foreach (BasicEffect effect in mesh.Effects) {
					effect.EnableDefaultLighting();
					effect.World = WorldOffset * shark.bonesWorldSpace[(int)BoneBinding];
					effect.View = view;
					effect.Projection = projection;
				}
				mesh.Draw();
			}
		}
	}
}
