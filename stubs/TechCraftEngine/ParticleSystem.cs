// Replacement for TechCraftEngine's particle system: particles are simulated on the CPU from the
// subclass's ParticleSettings and drawn as camera-facing textured quads with BasicEffect.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TechCraftEngine.Particles
{
    public abstract class ParticleSystem
    {
        private static Random random = new Random();

        private TechCraftGame game;
        private ContentManager content;
        private ParticleSettings settings;
        private Texture2D texture;
        private BasicEffect effect;
        private Particle[] particles;
        private int particleCount;
        private VertexPositionColorTexture[] vertices;
        private short[] indices;
        private Matrix view = Matrix.Identity;
        private Matrix projection = Matrix.Identity;

        protected ParticleSystem(TechCraftGame game, ContentManager content)
        {
            this.game = game;
            this.content = content;
        }

        /// <summary>
        /// Fills in the settings of this kind of particle.
        /// </summary>
        protected abstract void InitializeSettings(ParticleSettings settings);

        /// <summary>
        /// Reads the settings, loads the texture and makes room for MaxParticles particles.
        /// </summary>
        public void Initialize()
        {
            settings = new ParticleSettings();
            InitializeSettings(settings);
            texture = content.Load<Texture2D>(settings.TextureName);

            effect = new BasicEffect(game.GraphicsDevice);
            effect.TextureEnabled = true;
            effect.VertexColorEnabled = true;
            effect.LightingEnabled = false;
            effect.Texture = texture;

            particles = new Particle[settings.MaxParticles];
            particleCount = 0;
            vertices = new VertexPositionColorTexture[settings.MaxParticles * 4];
            indices = new short[settings.MaxParticles * 6];
            for (int i = 0; i < settings.MaxParticles; i++)
            {
                indices[i * 6 + 0] = (short)(i * 4 + 0);
                indices[i * 6 + 1] = (short)(i * 4 + 1);
                indices[i * 6 + 2] = (short)(i * 4 + 2);
                indices[i * 6 + 3] = (short)(i * 4 + 0);
                indices[i * 6 + 4] = (short)(i * 4 + 2);
                indices[i * 6 + 5] = (short)(i * 4 + 3);
            }
        }

        /// <summary>
        /// Emits one particle at the position, unless MaxParticles are already alive.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            if (particleCount >= particles.Length)
            {
                return;
            }
            velocity *= settings.EmitterVelocitySensitivity;
            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, NextFloat());
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;
            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, NextFloat());

            Particle particle = new Particle();
            particle.Position = position;
            particle.Velocity = velocity;
            particle.Age = 0;
            particle.Life = (float)settings.Duration.TotalSeconds * (1 + settings.DurationRandomness * NextFloat());
            particle.Color = Color.Lerp(settings.MinColor, settings.MaxColor, NextFloat());
            particle.StartSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, NextFloat());
            particle.EndSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, NextFloat());
            particle.RotateSpeed = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, NextFloat());
            particle.Rotation = 0;
            particles[particleCount++] = particle;
        }

        /// <summary>
        /// Ages and moves the particles and drops those whose life is over.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            int i = 0;
            while (i < particleCount)
            {
                particles[i].Age += elapsed;
                if (particles[i].Age >= particles[i].Life)
                {
                    particles[i] = particles[--particleCount];
                    continue;
                }
                // The speed goes linearly from the starting speed to EndVelocity times it over the
                // particle's life; gravity adds a velocity growing with age.
                float normalizedAge = particles[i].Age / particles[i].Life;
                float speedScale = MathHelper.Lerp(1f, settings.EndVelocity, normalizedAge);
                particles[i].Position += (particles[i].Velocity * speedScale + settings.Gravity * particles[i].Age) * elapsed;
                particles[i].Rotation += particles[i].RotateSpeed * elapsed;
                i++;
            }
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Draws the living particles as quads facing the camera, with the settings' blend state
        /// and without writing depth.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            if (particleCount == 0)
            {
                return;
            }
            Matrix cameraWorld = Matrix.Invert(view);
            Vector3 cameraRight = cameraWorld.Right;
            Vector3 cameraUp = cameraWorld.Up;

            for (int i = 0; i < particleCount; i++)
            {
                Particle particle = particles[i];
                float normalizedAge = particle.Age / particle.Life;
                float half = MathHelper.Lerp(particle.StartSize, particle.EndSize, normalizedAge) * 0.5f;
                float cos = (float)Math.Cos(particle.Rotation);
                float sin = (float)Math.Sin(particle.Rotation);
                Vector3 right = (cameraRight * cos + cameraUp * sin) * half;
                Vector3 up = (cameraUp * cos - cameraRight * sin) * half;

                // Fades in quickly and out slowly, fully visible at a third of the life.
                Color color = particle.Color;
                float fade = normalizedAge * (1 - normalizedAge) * (1 - normalizedAge) * 6.75f;
                color.A = (byte)(color.A * MathHelper.Clamp(fade, 0, 1));

                int v = i * 4;
                vertices[v + 0] = new VertexPositionColorTexture(particle.Position - right + up, color, new Vector2(0, 0));
                vertices[v + 1] = new VertexPositionColorTexture(particle.Position + right + up, color, new Vector2(1, 0));
                vertices[v + 2] = new VertexPositionColorTexture(particle.Position + right - up, color, new Vector2(1, 1));
                vertices[v + 3] = new VertexPositionColorTexture(particle.Position - right - up, color, new Vector2(0, 1));
            }

            GraphicsDevice device = game.GraphicsDevice;
            device.BlendState = settings.BlendState;
            device.DepthStencilState = DepthStencilState.DepthRead;
            effect.World = Matrix.Identity;
            effect.View = view;
            effect.Projection = projection;
            effect.CurrentTechnique.Passes[0].Apply();
            device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, particleCount * 4,
                indices, 0, particleCount * 2);

            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
        }

        private static float NextFloat()
        {
            return (float)random.NextDouble();
        }

        private struct Particle
        {
            public Vector3 Position;
            public Vector3 Velocity;
            public float Age;
            public float Life;
            public Color Color;
            public float StartSize;
            public float EndSize;
            public float RotateSpeed;
            public float Rotation;
        }
    }
}
