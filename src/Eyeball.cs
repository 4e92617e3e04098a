/*
 * A floating enemy that patrols between two points and shoots at the controlling player. Each
 * active Update recenters an awareness box on the eyeball. When the player's collision box touches
 * that box, the eyeball faces the player and switches to Attack, which halts patrol movement. One
 * EyeFire projectile leaves late in the attack tween, and the tween's completion returns the
 * eyeball to Sentry. A ping-pong tween bobs the model through PositionOffset, and aura particles
 * come from a millisecond counter.
 */
using System;
using com.dreamwagon.axe;
using TechCraftEngine.Particles;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace AvatarGalaxy
{
    /// <summary>
    /// Which patrol endpoint the eyeball is currently heading to.
    /// </summary>
    public enum TargetType
    {
        Start,
        End
    }
    /// <summary>
    /// This enemy simply oscillates - it "floats" between two points, if not already chasing a target
    /// It uses a "Hover" tween to create the floating effect.
    /// 
    /// This enemy type also shoots at a position that was spied during Update()
    /// 
    /// Attack Sequence:
    /// A tween is used to delay the firing of a projectile.  Upon shooting a projectile
    /// the tween is reset.  Considering that the tween will last long enough to actually see
    /// who it is firing at, it makes a decent choice.
    /// </summary>
    public class Eyeball : Enemy
    {
        /// <summary>
        /// Stops a second shot within one attack sequence, and is cleared only when the attack
        /// tween completes.
        /// </summary>
        public bool throwTriggered = false;
        public const float throwTriggerDelay = 1.5F; //time into attack sequence.

        //Used in sentry mode, floating between two points.        
        public Bound3f awareBoxRef = new Bound3f(-20f, 5f, 20f, -5f, -20f, 20f);
        public Bound3f awareBox = new Bound3f();

        /// <summary>
        /// Its Time is compared against throwTriggerDelay, so the single shot comes once 1.5 of its
        /// running time has passed and before it completes.
        /// </summary>
        Tween attackDelayTween = new Tween(0.0f, 1.00f, 1.8f);
        TargetType targetType = TargetType.End;
        Tween sinTween = new Tween(-0.14f, 0.14f, 1.1f, new Function(Function.PingPong));
        /// <summary>
        /// Update rewrites Start and End at each patrol turn. The constructor marks this tween
        /// complete, so no turn plays before the first arrival.
        /// </summary>
        Tween turnTween = new Tween(0.0f, 0.0f, 0.3f);

        public float TARGET_BUFFER = 0.3F;
        /// <summary>
        /// Velocity is this fraction of the remaining vector and is added once per Update, unscaled
        /// by elapsed time. From (0,0,0) to (10,0,0) it is 0.01 per Update, so getting within
        /// TARGET_BUFFER takes about 970 Updates.
        /// </summary>
        public float velocityScalar = 0.001F;
        
        Vector3 target = Vector3.Zero;
        Vector3 startPosition = Vector3.Zero;
        Vector3 endPosition = Vector3.Zero;
        public static float MODEL_YAW_OFFSET = MathHelper.Pi * (2.0F / 3.0F);

        public static Vector3 AURA_OFFSET = new Vector3(0.0f, 0.4f, 0.0f);

        public float AURA_PARTICLE_DELAY = 50.0f;
        public float auraParticleCounter = 0.0f;

        public Eyeball(Vector3 startPosition, Vector3 endPosition)
            : base(AssetLibrary.Eyeball, 0.2f, startPosition)
        {
            this.Pitch = 0.6f;
            turnTween.MakeComplete();
            this.startPosition = startPosition;
            this.endPosition = endPosition;
            this.target = endPosition;
            this.Velocity = (target - Position) * velocityScalar;
            this.Yaw = GetRotation(Position, target);
            this.YawOffset = MODEL_YAW_OFFSET;

            collisionBoxRef = new Bound3f(-0.3f, 0.75f, 0.3f, 0, -0.3f, 0.3f);
        }


        public override void Kill()
        {
            for (int i = 0; i < 9; i++)
            {
                ParticleSystemManager.particleSystems[(int)ParticleSystemType.EnemyEther].AddParticle(Position + etherOffset, Vector3.Zero);
            }
            base.Kill();
        }

        
        public override void Update(GameTime gameTime)
        {
            sinTween.Update(gameTime);
            if (sinTween.IsComplete())
            {
                sinTween.Reset();       
            }

            if (isActive == true)
            {
                // Adds the millisecond component of the frame time. Passing 50 emits one aura
                // particle and zeroes the counter, dropping any remainder.
                auraParticleCounter += gameTime.ElapsedGameTime.Milliseconds;
                if (auraParticleCounter > AURA_PARTICLE_DELAY)
                {
                    auraParticleCounter = 0.0f;
                    ParticleSystemManager.particleSystems[(int)ParticleSystemType.AuraLarge].AddParticle(Position + PositionOffset + AURA_OFFSET, Vector3.Zero);
                }


                Player player = GalaxyGame.getInstance().controllingPlayer;

                awareBox.l = awareBoxRef.l + Position.X;
                awareBox.r = awareBoxRef.r + Position.X;
                awareBox.n = awareBoxRef.n + Position.Z;
                awareBox.f = awareBoxRef.f + Position.Z;
                awareBox.t = awareBoxRef.t + Position.Y;
                awareBox.b = awareBoxRef.b + Position.Y;

                if (awareBox.intersects(player.collisionBox))
                {
                    this.Yaw = GetRotation(this.Position, player.Position);
                    // Reset the attack sequence tween
                    if (attackDelayTween.IsComplete())
                    {
                        // Only a finished tween is reset, so a sequence already running is not
                        // restarted. While the player stays in range, a new sequence starts as
                        // soon as the previous one ends.
                        attackDelayTween.Reset();
                    }
                    state = EnemyState.Attack;
                }


                //orbit mode - nuts and bolts goes here
                if (state == EnemyState.Sentry)
                {

                    float distanceToTarget = Vector3.Distance(target, Position);
                    // On arrival the target flips to the other endpoint, velocity is recomputed
                    // from the current position, and a turn starts from the current yaw toward the
                    // new heading.
                    if (distanceToTarget < TARGET_BUFFER)
                    {
                        if (targetType == TargetType.End)
                        {
                            target = startPosition;
                            targetType = TargetType.Start;
                        }
                        else
                        {
                            target = endPosition;
                            targetType = TargetType.End;
                        }

                        this.Velocity = (target - Position) * velocityScalar;
                       
                        this.turnTween.Start = this.Yaw;
                        this.turnTween.End = GetRotation(Position, target);
                        
                        this.turnTween.Reset();
                    }
                   
                    if (!turnTween.IsComplete())
                    {
                        this.turnTween.Update(gameTime);
                        this.Yaw = turnTween.Value;
                    }

                    // Movement happens only in Sentry, so the eyeball hovers in place while
                    // attacking.
                    Position += Velocity;
                }

                // Advanced in every state, but firing also requires Attack, so in Sentry the tween
                // only runs toward completion.
                attackDelayTween.Update(gameTime);


                if (state == EnemyState.Attack && 
                    !attackDelayTween.IsComplete() && 
                    attackDelayTween.Time > throwTriggerDelay && 
                    !throwTriggered)
                {
                    throwTriggered = true;
                    AudioManager.Play(AvatarGalaxyAudio.Woosh, AvatarGalaxyAudio.Enemy);
                    Projectile projectile = GalaxyGame.getInstance().ProjectilePool[(byte)ProjectileType.EyeFire].alloc();
                    // Aims from the eyeball at the player's position plus MidPositionOffset.
                    // Normalizing keeps only the direction that Init receives.
                    Vector3 targetPos = player.Position + Player.MidPositionOffset - Position;
                    targetPos.Normalize();
                    projectile.Init(gameTime, Position, targetPos);
                    GalaxyGame.getInstance().projectileManager.Add(projectile);
                    
                }

                // Completion ends the attack: the shot flag clears and patrol resumes with the
                // target and velocity set before the attack.
                if (attackDelayTween.IsComplete())
                {
                    throwTriggered = false;
                    state = EnemyState.Sentry;
                }

                //animate position, these guys are floating
                PositionOffset.Y = sinTween.Value;
            }

            base.Update(gameTime);

        }


        public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            base.Draw(gameTime, view, projection);
        }
    }
}
