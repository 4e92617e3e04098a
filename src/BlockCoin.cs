/*
 * A spinning collectible coin that adds its value to the score when the controlling player's
 * collision box touches it, then shrinks, waits and grows back. Update moves the collision box
 * with the coin, spins and scales it, and switches between the active and waiting states. Draw
 * renders the model that matches its type, using the current scale and rotation. Two tweens drive
 * Scale: the grow tween runs while the coin is active, and the shrink tween runs after it is
 * collected.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using com.obmefen.axe;

namespace AvatarGalaxy
{
	public class BlockCoin
	{
		public int Value;
		public BlockCoinType Type;
		public float Yaw = 0f;
		public float Roll = 0f;
		/// <summary>
		/// Pitch is never changed after this, so the coin keeps a fixed tilt of 0.74 radians while
		/// Yaw and Roll spin.
		/// </summary>
		public float Pitch = 0.75f - 0.01f;
		public static float MaxScale = 0.08f;
		public float Scale = MaxScale;
		public Vector3 Position = new Vector3();
		
		private Tween scaleOutTween = new Tween(MaxScale, 0f, 0.4f, new Function(Function.Quartic));
		private Tween scaleInTween = new Tween(0f, MaxScale, 0.4f, new Function(Function.Quartic));		
		
		public Bound3f collectBox = new Bound3f();
		/// <summary>
		/// Box in the coin's local space; each frame Update adds Position to it to build collectBox
		/// in world space.
		/// </summary>
		public Bound3f collectBoxRef = new Bound3f(-0.11f, 0.25f, 0.12f, 0f, -0.12f, 0.12f);

		public bool isActive = true;
		/// <summary>
		/// Milliseconds of game time, so a collected coin comes back after two minutes.
		/// </summary>
		public static float REGEN_TIME = 120000f;
		/// <summary>
		/// Each coin counts its own wait from the moment it is collected.
		/// </summary>
		public float regenCounter = 0f;
		public static Vector3 COLLECT_PARTICLE_VELOCITY = new Vector3(.03f, .03f, .03f);
		public static Random rnd = new Random();
		
		public BlockCoin(BlockCoinType Type, Vector3 Position)
		{
			this.Type = Type;
			// The coin's score is the numeric value of its type's enum member.
			this.Value = (int)Type;
			this.Position = Position;
		}
		
		public void Update (GameTime gameTime)
		{
			collectBox.l = collectBoxRef.l + Position.X;
			collectBox.r = collectBoxRef.r + Position.X;
			collectBox.n = collectBoxRef.n + Position.Z;
			collectBox.f = collectBoxRef.f + Position.Z;
			collectBox.t = collectBoxRef.t + Position.Y;
			collectBox.b = collectBoxRef.b + Position.Y;
			
			if (isActive) {
				Yaw += 0.01f;
				Roll += 0.01f;
				// The collection test below still runs while the coin is growing back.
				if (!scaleInTween.IsComplete()) {
					scaleInTween.Update(gameTime);
					Scale = scaleInTween.Value;
				}
				if (collectBox.intersects(GalaxyGame.getInstance().controllingPlayer.collisionBox)) {
					playEffect();
					GalaxyGame.getInstance().progressData.Score += Value;
					GalaxyGame.getInstance().controllingPlayer.scoreView.ShowScore();
					scaleOutTween.Reset();
					isActive = false;
					regenCounter = 0f;
					for (int i = 0; i < 7; i++) {
						// Next(11) gives 0 to 10, so v runs from -5 to 5 and each of the seven
						// particles moves along the same diagonal; for example, v = -5 gives
						// (-0.15, -0.15, -0.15).
						int v = (rnd.Next(11)-5);
						ParticleSystemManager.particleSystems[(int)ParticleSystemType.Aura].AddParticle(Position, COLLECT_PARTICLE_VELOCITY * v);
					}
				}
			} else {
				if (!scaleOutTween.IsComplete()) {
					scaleOutTween.Update(gameTime);
					Scale = scaleOutTween.Value;
				}
				// Milliseconds is a whole number, so a 16.7 ms frame adds 16.
				regenCounter += gameTime.ElapsedGameTime.Milliseconds;
				if (regenCounter > REGEN_TIME) {
					scaleInTween.Reset();
					isActive = true;
					regenCounter = 0f;
				}
			}	
		}
		
		public void Draw (GameTime gameTime, Matrix view, Matrix projection)
		{
			// Any type other than Silver or Gold draws the platinum model.
			Model model = (Type == BlockCoinType.Silver) ? AssetLibrary.SilverBlockCoin : (Type == BlockCoinType.Gold) ? AssetLibrary.GoldBlockCoin : AssetLibrary.PlatinumBlockCoin;
			Matrix worldMat = Matrix.CreateScale(Scale) * 
				Matrix.CreateRotationX(Pitch) * 
				Matrix.CreateRotationY(Yaw) * 
				Matrix.CreateRotationZ(Roll) *
				Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);
			foreach (ModelMesh m in model.Meshes) {
				foreach (BasicEffect effect in m.Effects) {
					effect.EnableDefaultLighting();
					effect.World = worldMat;
					effect.View = view;
					effect.Projection = projection;
				}
				m.Draw();
			}
		}
		
		private void playEffect()
		{
			if (Type == BlockCoinType.Gold) {
				AudioManager.Play(AvatarGalaxyAudio.GoldCoin);
			} else if (Type == BlockCoinType.Platnum) {
				AudioManager.Play(AvatarGalaxyAudio.PlatinumCoin);
			} else {
				AudioManager.Play(AvatarGalaxyAudio.SilverCoin);
			}
		}
	}
}
