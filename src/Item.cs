/*
 * Draws models attached to an avatar bone and runs a thrown fire orb. Item builds a local
 * transform (scale, rotation, offset) and multiplies it by the player's bone world matrix, so the
 * prop follows the hand. ThrowableItem adds flight state, a tween-driven outward path, seeking
 * toward enemies, and axis-aligned collision boxes that UpdateCollision rebuilds around Position
 * and tests against the current planet's enemies. FireBallItem launches from the right-hand prop
 * bone in the player's facing direction. Its Draw both moves the orb (seek, outward, then return
 * to the hand) and renders it, so flight advances once per drawn frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using TechCraftEngine.WorldEngine;
using com.dreamwagon.axe;

namespace AvatarGalaxy
{
    public class Item
    {
        /// <summary>
        /// Uniform scale, applied first in WorldOffset.
        /// </summary>
        public float Scale;
        public Matrix WorldRotation = Matrix.Identity;
        public Matrix World = Matrix.Identity;
        public Matrix WorldOffset = new Matrix();
        public Vector3 Position = new Vector3();
        public Vector3 Offset = new Vector3();
        public Vector3 DefaultRotation = new Vector3();
        public Model model;
        /// <summary>
        /// Index into player.bonesWorldSpace that the item is drawn relative to.
        /// </summary>
        public AvatarBone BoneBinding;
        public Item() { }

        /// <summary>
        /// Draw a static item, using its bone matrix as the base
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="player">The player who will be drawn</param>
        /// <param name="view"></param>
        /// <param name="projection"></param>
        public virtual void Draw(GameTime gameTime, Player player, Matrix view, Matrix projection)
        {
            // Rebuilt every draw: scale, then rotation about X, Y and Z in that order, then the
            // offset, all in the bone's local space. XNA uses row vectors, so the leftmost matrix
            // is applied first.
            WorldOffset = Matrix.CreateScale(Scale) * Matrix.CreateRotationX(DefaultRotation.X) * Matrix.CreateRotationY(DefaultRotation.Y) * Matrix.CreateRotationZ(DefaultRotation.Z) * Matrix.CreateTranslation(Offset.X, Offset.Y, Offset.Z);
            foreach (ModelMesh mesh in model.Meshes)
            {                
                // The foreach casts every effect to BasicEffect, so the model's meshes must use
                // BasicEffect.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = WorldOffset * player.bonesWorldSpace[(int)BoneBinding];
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
        }
    }

    public class ThrowableItem : Item
    {
        public int Id;

        /// <summary>
        /// Distance below which a returning orb snaps back into the hand.
        /// </summary>
        public float positionBuffer = 0.2f;

        public Vector3 worldPosition = new Vector3();
        
        /// <summary>
        /// Length of the horizontal throw velocity per frame.
        /// </summary>
        public float speed = 0.2f;

        public bool seeking = false;
        public Vector3 SeekTarget = new Vector3();

        /// <summary>
        /// How long seeking lasts, measured from the last SetSeekTarget call.
        /// </summary>
        public static float MAX_SEEK_TIME = 1200.0f;//in milliseconds
        public float seekCounter = 0.0f;
        public Vector3 SeekVelocity = new Vector3();

        public Vector3 Velocity = new Vector3();
        public Vector3 ErraticOffset = new Vector3();
        public bool inHand = true;
        /// <summary>
        /// While incomplete, its Value scales Velocity on the outward leg; FireBallItem completes
        /// it in the constructor so nothing flies before the first throw.
        /// </summary>
        public Tween boomarangTween = new Tween(1.0f, 0.3f, 0.8f);
        /// <summary>
        /// Loops through Reset each time it completes, driving the vertical bob ErraticOffset.Y of
        /// a free-flying orb.
        /// </summary>
        public Tween erraticTweenY = new Tween(-0.08f, 0.08f, 0.2f, new Function(Function.PingPong));

        /// <summary>
        /// Local-space box; UpdateCollision offsets it by Position into collisionBox.
        /// </summary>
        public Bound3f collisionBoxRef = new Bound3f(-0.15f, 0.15f, 0.15f, -0.15f, -0.15f, 0.15f);
        public Bound3f collisionBox = new Bound3f();

        /// <summary>
        /// Larger box used only to find enemies to seek.
        /// </summary>
        public Bound3f seekingBoxRef = new Bound3f(-2.5f, 3f, 2.5f, -3f, -2.5f, 2.5f);
        public Bound3f seekingBox = new Bound3f();

        /// <summary>
        /// Fraction of the distance to the target covered per frame: a target 10 units away on X
        /// gives SeekVelocity.X = 1.
        /// </summary>
        public float seekMultiplier = 0.1f;

        virtual public void Throw(Player player)
        {

        }

        /// <summary>
        /// Seek the target with a velocity proportional to the distance to it
        /// </summary>
        public void SetSeekTarget()
        {
            AudioManager.Play(AvatarGalaxyAudio.Target, AvatarGalaxyAudio.Player);
            seeking = true;
            seekCounter = 0;
            SeekVelocity = (SeekTarget - Position) * seekMultiplier;
        }

        public void UpdateCollision(GameTime gameTime)
        {
            // Each call adds the frame's milliseconds, and seeking turns off once the total passes
            // 1200 ms.
            seekCounter += (float)gameTime.ElapsedGameTime.Milliseconds;
            if (seekCounter > MAX_SEEK_TIME)
            {
                seeking = false;
            }
            // Left and right come from X, near and far from Z, and top and bottom from Y.
            collisionBox.l = collisionBoxRef.l + this.Position.X;
            collisionBox.r = collisionBoxRef.r + this.Position.X;
            collisionBox.n = collisionBoxRef.n + this.Position.Z;
            collisionBox.f = collisionBoxRef.f + this.Position.Z;
            collisionBox.t = collisionBoxRef.t + this.Position.Y;
            collisionBox.b = collisionBoxRef.b + this.Position.Y;

            seekingBox.l = seekingBoxRef.l + this.Position.X;
            seekingBox.r = seekingBoxRef.r + this.Position.X;
            seekingBox.n = seekingBoxRef.n + this.Position.Z;
            seekingBox.f = seekingBoxRef.f + this.Position.Z;
            seekingBox.t = seekingBoxRef.t + this.Position.Y;
            seekingBox.b = seekingBoxRef.b + this.Position.Y;

            // Only active enemies on the current planet are tested.
            var allEnemies = GalaxyGame.getInstance().gameManager.currentPlanet.enemies;
            for (int i = 0; i < allEnemies.Count; i++)
            {
                if (allEnemies[i].isActive)
                {
                    // Runs on every call while an enemy stays inside seekingBox, re-aiming and
                    // restarting the timer each time. When several enemies are in range, the last
                    // one in the list sets the target.
                    if (seekingBox.intersects(allEnemies[i].collisionBox))
                    {
                        SeekTarget = allEnemies[i].Position;
                        SetSeekTarget();
                    }

                    if (collisionBox.intersects(allEnemies[i].collisionBox))
                    {
                        // Kills on contact and stops seeking. The loop keeps going, so one orb can
                        // kill several enemies in a single call.
                        allEnemies[i].Kill();
                        seeking = false;
                    }
                }
            }
        }

        public void DrawInHand(GameTime gameTime, Player player, Matrix view, Matrix projection)
        {
            // Calls Item.Draw directly, skipping FireBallItem's override, so the orb is drawn
            // bound to the hand bone.
            base.Draw(gameTime, player, view, projection);
        }
    }

    public class FireBallItem : ThrowableItem
    {
        public FireBallItem()
        {
            boomarangTween.MakeComplete();
            // Starts as a resting orb in the right hand with the tween already complete.
            Id = 3;
            model = AssetLibrary.fireOrb;
            Offset = new Vector3(-0.01f, 0.0f, 0.01f);
            DefaultRotation = new Vector3(0, 0, 0);
            Scale = 0.04f;
            BoneBinding = AvatarBone.PropRight;
        }

        public override void Throw(Player player)
        {
            AudioManager.Play(AvatarGalaxyAudio.Fireball, AvatarGalaxyAudio.Player);
            boomarangTween.Reset();
            
            inHand = false;

            Matrix bone = player.bonesWorldSpace[(int)BoneBinding];
            // The launch point is the bone's origin in world space.
            worldPosition = Vector3.Transform(Vector3.Zero, bone);
            Position = worldPosition;
            // update to put the velocity in the direction the player is facing
            Velocity = Vector3.Zero;
            // Velocity is horizontal only: yaw 0 gives (0, 0, -0.2) and yaw π/2 gives (-0.2, 0,
            // 0).
            Velocity.X = -(float)Math.Sin((double)player.AvatarYaw) * this.speed;
            Velocity.Z = -(float)Math.Cos((double)player.AvatarYaw) * this.speed;
        }

        public override void Draw(GameTime gameTime, Player player, Matrix view, Matrix projection)
        {
            Matrix bone = player.bonesWorldSpace[(int)BoneBinding];
            Vector3 handPosition = Vector3.Transform(Vector3.Zero, bone);            

            //regular pattern of boomarang
            if (seeking)
            {
                Position = Position + this.SeekVelocity;
            }
            else if (!boomarangTween.IsComplete())
            {
                boomarangTween.Update(gameTime);
                Position = Position + (this.Velocity * boomarangTween.Value);
            }
            else if (!inHand)
            {
                // Covers 10% of the remaining gap each frame: 5 units away moves 0.5, then 0.45,
                // and so on until within positionBuffer.
                Velocity = (handPosition - Position) * 0.1f;
                Position = Position + Velocity;
                float distance = Vector3.Distance(this.Position, handPosition);
                if (distance < positionBuffer)
                {
                    inHand = true;
                }
            }

            //IF its in the hand, do it like normal
            if (inHand)
            {                
                // worldPosition follows the hand so the aura particles stay on it.
                worldPosition = handPosition;
                DrawInHand(gameTime, player, view, projection);                
            }
            else// else draw it as an erratic orb
            {                                                
                erraticTweenY.Update(gameTime);
                if (erraticTweenY.IsComplete())
                {
                    erraticTweenY.Reset();
                }
                this.ErraticOffset.Y = erraticTweenY.Value;
                worldPosition = Position + ErraticOffset;

                // A free orb uses only scale and translation, with no bone matrix, offset or
                // default rotation.
                Matrix world = Matrix.CreateScale(Scale) * Matrix.CreateTranslation(this.worldPosition);

                foreach (ModelMesh mesh in model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();
                        effect.World = world;
                        effect.View = view;
                        effect.Projection = projection;
                    }
                    mesh.Draw();
                }

            }

            
            // Adds one aura particle every draw, whether the orb is in the hand or in flight.
            ParticleSystemManager.particleSystems[(int)ParticleSystemType.FireAura].AddParticle(this.worldPosition, Vector3.Zero);
        }
    }

}
