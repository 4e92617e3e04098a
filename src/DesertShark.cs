/*
 * Drives an avatar-bodied enemy that walks back and forth between two points. When the controlling
 * player's collision box enters a box around it, the enemy stops, faces the player and throws
 * skull projectiles from the bone its skull item is bound to. Each frame, Update moves the
 * awareness box with the shark, starts an attack once the previous throw has finished, and either
 * advances the patrol or turns toward the player. It also spawns at most one projectile per
 * qualifying moment of the throw. Draw computes world-space bone matrices, and later Update calls
 * read them to find the launch point. Animations are created lazily and indexed by the animation
 * enum.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using System.Collections;
using com.dreamwagon.axe;
using TechCraftEngine.Particles;

namespace AvatarGalaxy {
    public class DesertShark : Enemy {
        public List<Matrix> bonesWorldSpace;
        protected IAvatarAnimation[] animations;

        public AvatarRenderer avatarRenderer;
        public AvatarDescription avatarDescription;
        private SkullItem skullItem;
        /// <summary>
        /// Starts as End because the constructor sets the first target to endPosition; each arrival
        /// flips this field and the target together.
        /// </summary>
        TargetType targetType = TargetType.End;

        public PlayerAnimationType currentAnimationType = PlayerAnimationType.Walk;
        /// <summary>
        /// Runs from 0 to 1 over 0.9. While it is incomplete no new attack can start, and the
        /// Attack state ends when it completes.
        /// </summary>
        Tween throwTween = new Tween(0, 1.0f, 0.9f);
        /// <summary>
        /// Milliseconds accumulated while attacking. The counter is reset only when a skull is
        /// fired, so leftover time carries into the next attack.
        /// </summary>
        protected float throwTriggerCounter = 0;

        /// <summary>
        /// Offsets relative to the shark. Update adds the current position each frame to produce
        /// awareBox, and only awareBox is used for the intersection test.
        /// </summary>
        public Bound3f awareBoxRef = new Bound3f(-15, 10, 15, 0, -15, 15);
        public Bound3f awareBox = new Bound3f();
        /// <summary>
        /// Its start and end are set each time a turn begins, and while it runs its value overrides
        /// Yaw.
        /// </summary>
        Tween turnTween = new Tween(0, 0, 0.3f);

        public float TARGET_BUFFER = 0.3f;
        /// <summary>
        /// Velocity is this fraction of the whole leg vector and is added once per Update, so a leg
        /// takes roughly 200 updates whatever its length. For example, a 20-unit leg gives a step
        /// of 0.1 per update.
        /// </summary>
        public float velocityScalar = 0.005f;

        Vector3 target = new Vector3();
        Vector3 startPosition = new Vector3();
        Vector3 endPosition = new Vector3();

        public DesertShark(Vector3 startPosition, Vector3 endPosition)
            : base(AssetLibrary.Eyeball, 0.5f, startPosition) {

            avatarDescription = new AvatarDescription(DesertSharkDescription.getDescription());

            avatarRenderer = new AvatarRenderer(avatarDescription);

            // Marking the turn finished keeps Update from applying the tween's 0-to-0 value to Yaw
            // at spawn.
            turnTween.MakeComplete();
            this.startPosition = startPosition;
            this.endPosition = endPosition;

            target = endPosition;
            this.Velocity = (target - Position) * velocityScalar;
            this.Yaw = GetRotation(Position, target);

            collisionBoxRef = new Bound3f(-.5f, 1.5f, .5f, 0, -.5f, .5f);

           
            // The list is filled with identity matrices because BonesToWorldSpace assigns by
            // index, and assigning through a List indexer requires the element to exist already.
            bonesWorldSpace = new List<Matrix>(AvatarRenderer.BoneCount);
            for (int i = 0; i < AvatarRenderer.BoneCount; i++)
                bonesWorldSpace.Add(Matrix.Identity);

            skullItem = new SkullItem();
        }
        
        public override void Kill() {
            // Releases nine ether particles at the same spot with zero velocity before the base
            // class handles the kill.
            for (int i = 0; i < 9; i++ ) {
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.EnemyEther].AddParticle(Position + etherOffset, Vector3.Zero);
            }
            base.Kill();
        }

        public override void Update(GameTime gameTime) {
            if (isActive) {
                Player player = GalaxyGame.getInstance().controllingPlayer;
                UpdateCurrentAnimation(true, gameTime);

                // Translates the reference box to world space: X pairs with l/r, Z with n/f and Y
                // with t/b.
                awareBox.l = awareBoxRef.l + Position.X;
                awareBox.r = awareBoxRef.r + Position.X;
                awareBox.n = awareBoxRef.n + Position.Z;
                awareBox.f = awareBoxRef.f + Position.Z;
                awareBox.t = awareBoxRef.t + Position.Y;
                awareBox.b = awareBoxRef.b + Position.Y;

                // An attack can begin only once the previous throw tween has completed, so a
                // player who stays inside the box triggers a new throw once per 0.9 run rather
                // than every frame.
                if (throwTween.IsComplete() && awareBox.intersects(player.collisionBox)) {
                    PlayAnimation(PlayerAnimationType.Throw);
                    throwTween.Reset();
                    // A patrol turn still running would turn the shark away from the player.
                    turnTween.MakeComplete();
                    state = EnemyState.Attack;
                }

                if (state == EnemyState.Sentry) {
                    currentAnimationType = PlayerAnimationType.Walk;
                    float distance = Vector3.Distance(target, Position);
                    // On arrival the shark swaps to the other endpoint, recomputes its velocity
                    // from its current position and starts a tweened turn from its current yaw
                    // toward the new target.
                    if (distance < TARGET_BUFFER) {
                        if (targetType == TargetType.End) {
                            target = startPosition;
                            targetType = TargetType.Start;
                        } else {
                            target = endPosition;
                            targetType = TargetType.End;
                        }
                        this.Velocity = (target - Position) * velocityScalar;
                        this.turnTween.Start = Yaw;
                        this.turnTween.End = GetRotation(Position, target);
                        this.turnTween.Reset();
                    }
                    this.Position += this.Velocity;
                } else {
                    // While attacking, the shark snaps to face the player every frame instead of
                    // turning gradually.
                    Yaw = GetRotation(Position, player.Position);
                }

                // This check sits after the movement code, so a running patrol turn takes
                // precedence over the yaw computed above.
                if (!turnTween.IsComplete()) {
                    turnTween.Update(gameTime);
                    Yaw = turnTween.Value;
                }

                throwTween.Update(gameTime);
                if (state == EnemyState.Attack && !throwTween.IsComplete()) {
                    throwTriggerCounter += gameTime.ElapsedGameTime.Milliseconds;
                    // A skull fires only during the Throw animation, once the tween has passed 0.6
                    // and more than 450 ms have accumulated. Resetting the counter then prevents a
                    // second skull unless another 450 ms pass before the tween ends.
                    if (
                                currentAnimationType == PlayerAnimationType.Throw &&
                                throwTween.Time > 0.6f &&
                                throwTriggerCounter > 450
                        ) {
                        throwTriggerCounter = 0;
                        AudioManager.Play(AvatarGalaxyAudio.Woosh, AvatarGalaxyAudio.Enemy);
                        // Reads the bone matrices computed by the most recent Draw to find the
                        // world position of the skull's bone.
                        Matrix skinMatrix = bonesWorldSpace[(int)skullItem.BoneBinding];
                        Vector3 position = Vector3.Transform(Vector3.Zero, skinMatrix);
                        Projectile projectile = GalaxyGame.getInstance().ProjectilePool[(byte)ProjectileType.DesertSkull].alloc();
                        // Aims at the player's mid-body point and normalizes the vector, giving
                        // the projectile a unit direction whatever the distance.
                        Vector3 velocity = player.Position + Player.MidPositionOffset - position;
                        velocity.Normalize();
                        projectile.Init(gameTime, position, velocity);
                        GalaxyGame.getInstance().projectileManager.Add(projectile);
                    }
                }

                if (throwTween.IsComplete() && state == EnemyState.Attack) {
                    state = EnemyState.Sentry;
                    // Turn from facing the player back to the patrol target.
                    this.turnTween.Start = Yaw;
                    this.turnTween.End = GetRotation(Position, target);
                    this.turnTween.Reset();
                }
            }
            base.Update(gameTime); //let animations process afterwards.
        }
        public void UpdateCurrentAnimation(bool loopAnimation, GameTime gameTime) {
            getCurrentAnimation().Update(gameTime.ElapsedGameTime, loopAnimation);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection) {
            if (isActive) {
                BonesToWorldSpace();
                Matrix worldMatrix = Matrix.CreateRotationY(this.Yaw) * Matrix.CreateTranslation(Position);
                avatarRenderer.World = worldMatrix;
                avatarRenderer.View = view;
                avatarRenderer.Projection = projection;
                avatarRenderer.Draw(getCurrentAnimation());
                skullItem.Draw(gameTime, this, view, projection);
            }
        }

        public void BonesToWorldSpace() {
            if (avatarRenderer != null)
                if (avatarRenderer.State == AvatarRendererState.Ready)
                    BonesToWorldSpace(avatarRenderer, getCurrentAnimation(), bonesWorldSpace);
        }

        /// <summary>
        /// Rewinds the chosen clip to its start, so a repeated throw plays from the beginning.
        /// </summary>
        public void PlayAnimation(PlayerAnimationType animation) {
            getAnimations()[(byte)animation].CurrentPosition = TimeSpan.Zero;
            currentAnimationType = animation;
        }

        /// <summary>
        /// Walks the bones in index order and combines each bone's animation transform and bind
        /// pose with its parent's world matrix. The pass relies on each parent having a lower index
        /// than its child, so the parent is already computed in the same pass. Root bones (parent
        /// -1) use renderer.World instead.
        /// </summary>
        private void BonesToWorldSpace(
            AvatarRenderer renderer,
            IAvatarAnimation animation,
            List<Matrix> boneToUpdate
        ) {
            IList<Matrix> bindPose = renderer.BindPose;
            IList<Matrix> animationTransforms = animation.BoneTransforms;
            IList<int> parentBones = renderer.ParentBones;

            for (int iBone = 0; iBone < AvatarRenderer.BoneCount; iBone++) {
                Matrix parentToWorld = parentBones[iBone] != -1 ?
                    boneToUpdate[parentBones[iBone]] :
                    renderer.World;

                boneToUpdate[iBone] = Matrix.Multiply(
                    Matrix.Multiply(animationTransforms[iBone], bindPose[iBone]),
                    parentToWorld
                );
            }
        }

        public IAvatarAnimation getCurrentAnimation() {
            return getAnimations()[(byte)currentAnimationType];
        }

        /// <summary>
        /// Built on first use and then kept; getCurrentAnimation indexes this array with the byte
        /// value of currentAnimationType.
        /// </summary>
        public IAvatarAnimation[] getAnimations() {
            if (animations == null) {
                animations = AvatarUtil.CreateEnemyAnimationData();
            }
            return animations;
        }
    }
}
