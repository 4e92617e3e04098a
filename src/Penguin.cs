/*
 * Enemy that waddles back and forth between a start and an end point, leaving snow particles and
 * bursting into ether particles when killed. Update loops two tweens for a pitch bob and a
 * side-to-side yaw wobble, moves toward the current target, and on reaching it swaps the target
 * and starts a turn tween toward the new one. Collision, regeneration and drawing come from Enemy,
 * whose Update runs last so the collision box uses the moved position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using com.dreamwagon.axe;

namespace AvatarGalaxy
{
    public class Penguin : Enemy
    {
        TargetType targetType = TargetType.End;
        Vector3 target = Vector3.Zero;
        Vector3 startPosition = Vector3.Zero;
        Vector3 endPosition = Vector3.Zero;

        Tween waddleTween = new Tween(-0.14f, 0.14f, 0.45f, new Function(Function.PingPong));
        Tween pitchTween = new Tween(0f, 0.14f, 0.22f, new Function(Function.PingPong));
        Tween turnTween = new Tween(0, 0, 0.3f);

        public float TARGET_BUFFER = 0.3f;
        public float velocityScalar = 0.001f;
        

        public Vector3 snowRandom = new Vector3(0, 0, 0);
        public Vector3 SNOW_OFFSET = new Vector3(0, -0.05f, 0);

        float modelYawConstOffset = 3.2815928f;

        public Penguin(Vector3 startPosition, Vector3 endPosition)
            : base(AssetLibrary.Penguin, 0.18f, startPosition)
        {
            //setup the temporaries for a rotation to face then waddle to the end
            this.turnTween.MakeComplete();

            this.startPosition = startPosition;
            this.endPosition = endPosition;
            // The target starts as the start position, so the first Update finds the distance to
            // it as zero and, since targetType starts as End, targets the start again; the second
            // Update heads for the end.
            this.target = startPosition;

            // Zero here, as target equals startPosition; movement begins once Update has swapped
            // the target to endPosition.
            this.Velocity = (target - startPosition) * velocityScalar;
            this.Yaw = GetRotation(endPosition, target);

            // Replaces the Enemy default box with one of smaller extents.
            this.collisionBoxRef = new Bound3f(-0.2f, 0.75f, 0.2f, 0f, -0.2f, 0.2f);

            this.PositionOffset.X = 0.1f;
        }

        public override void Kill()
        {
            // Jitter of -0.5 to 0.4 per axis, since rnd.Next(10) gives 0 to 9; velocity per axis
            // runs from 0 to 0.45.
            this.etherRandom.X = (rnd.Next(10) - 5) * 0.1f;
            this.etherRandom.Y = (rnd.Next(10) - 5) * 0.1f;
            this.etherRandom.Z = (rnd.Next(10) - 5) * 0.1f;

            this.etherVelocity.X = rnd.Next(10) * 0.05f;
            this.etherVelocity.Y = rnd.Next(10) * 0.05f;
            this.etherVelocity.Z = rnd.Next(10) * 0.05f;

            // All nine particles share the one position and velocity chosen above.
            for (int i = 0; i < 9; i++)
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.EnemyEther].AddParticle(Position + etherOffset + etherRandom, this.etherVelocity);

            base.Kill();
        }

        public override void Update(GameTime gameTime)
        {
            if (this.isActive)
            {
                // Snow jitter on X and Z of -0.15 to 0.15 in steps of 0.05.
                this.snowRandom.X = (rnd.Next(7) - 3.0f) * 0.05f;
                this.snowRandom.Z = (rnd.Next(7) - 3.0f) * 0.05f;
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.Snow].AddParticle(Position + SNOW_OFFSET + snowRandom, Vector3.Zero);

                // Both tweens restart when they finish, so the bob and waddle loop for as long as
                // the penguin is active.
                this.pitchTween.Update(gameTime);
                if (this.pitchTween.IsComplete())
                    this.pitchTween.Reset();

                this.Pitch = this.pitchTween.Value;

                this.waddleTween.Update(gameTime);
                if (this.waddleTween.IsComplete())
                    this.waddleTween.Reset();

                float distance = Vector3.Distance(target, Position);
                if (distance < TARGET_BUFFER)
                {
                    //change Velocity to match direciton of new target
                    if (this.targetType == TargetType.End)
                    {
                        target = startPosition;
                        this.targetType = TargetType.Start;
                    }
                    else
                    {
                        target = endPosition;
                        this.targetType = TargetType.End;
                    }

                    // Velocity is not normalized: each update moves 0.001 of the distance measured
                    // here, so every leg takes about 1000 updates whatever its length. For a 5
                    // unit leg the step is 0.005, and the 0.3 buffer is reached after about 940
                    // updates.
                    this.Velocity = (target - this.Position) * velocityScalar;

                    // The turn runs from the current yaw to the angle GetRotation gives for
                    // position minus target.
                    turnTween.Start = Yaw;
                    turnTween.End = this.GetRotation(this.Position, target);
                    turnTween.Reset();
                }

                if (!this.turnTween.IsComplete())
                {
                    this.turnTween.Update(gameTime);
                    this.Yaw = this.turnTween.Value;
                }

                // Movement is per update, not scaled by elapsed time.
                this.Position += Velocity;

                this.YawOffset = waddleTween.Value + this.modelYawConstOffset;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            base.Draw(gameTime, view, projection);
        }
    }
}
