/*
 * Pooled 2D particle system drawn as textured quads. The constructor fills Particles with 768
 * reusable objects. The first ActiveParticles entries are live, and AddParticle claims the next
 * free one. Update ages, moves and retires live particles, swapping dead ones behind the live
 * count. DrawParticles, hooked to AdHocDraw, emits one quad per live particle through
 * ImmediateModeQuads with the pfx shader and the dot texture. The AddParticles methods differ in
 * how they derive each particle's start position and velocity and in which AddParticle flags they
 * pass.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

using Sce.PlayStation.Core.Environment;

namespace PSMGameJam2012Advent
{
	public class PixelLevel : Node
    {
		public enum ParticleType
		{
			Shard,
			Particle
		}

		public List<Particle> Particles; 

		/// <summary>
		/// Mutable pool slot; AddParticle overwrites its fields on reuse instead of allocating a
		/// new one.
		/// </summary>
		public class Particle
		{
			public Vector2 position;
			public Vector2 velocity;
			public Vector2 friction;
			public Vector4 color;
			public float time;
			public float lifetime;
			public Vector2 size;
			public Vector2 size_delta;
			public float gravity;
			public bool hasGravity;
			public bool isBigSplo;
		}

        public List<Particle> Shards;

		int max_particles { get { return 768; } }
		int max_shards { get { return 80; } }
		/// <summary>
		/// Number of live particles at the front of Particles, kept between 0 and the pool size by
		/// AddParticle and Update.
		/// </summary>
		public int ActiveParticles;

		public VertexBuffer VertexBuffer;

		public VertexData[] VertexDataArray;
		public ushort[] IndexDataArray;

		public struct VertexData
		{
			public Vector2 position;
			public Vector2 uv;
			public Vector4 color;
		}

		public ShaderProgram ShaderProgram;

		public Texture2D ParticleDotTexture;
		
        Random random;

		ImmediateModeQuads<VertexData> imm_quads;

		public PixelLevel()
		{
            random = new Random();

			Particles = new List<Particle>();
            uint index = 0;
            for (index = 0; index < this.max_particles; ++index)
            {
				Particles.Add(new Particle());
            }

			Shards = new List<Particle>();
			for (index = 0; index < this.max_particles; ++index)
			{
				Shards.Add(new Particle());
			}

			ShaderProgram = new ShaderProgram("/Application/Resources/pfx.cgx");

			ParticleDotTexture = new Texture2D("/Application/Resources/pixeldot.png", false);
				
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			this.AdHocDraw += new DDraw(this.DrawParticles);

            // Quad capacity equals the pool size, so the Assert in DrawParticles holds while
            // ActiveParticles stays within the pool.
            imm_quads = new ImmediateModeQuads<VertexData>(Director.Instance.GL, (uint) max_particles,
				VertexFormat.Float2, VertexFormat.Float2, VertexFormat.Float4);
		}
		
		public override void Update(float dt)
		{

            // While paused, particles neither move nor age.
            if (!Game.Instance.gameState.paused)
            {

                // Fraction of the pool in use, from 0 to 1; a busier pool ages particles faster.
                float interp = (float)(this.ActiveParticles) / this.Particles.Count;

                // The passed dt is replaced by a fixed 1/60 step, so all motion here is per frame.
                dt = 0.016666668f;

                for (int i = 0; i < this.ActiveParticles; ++i)
                {
                    Particle particle = this.Particles[i];

					// Adds a random 0 to 0.99 to the Y velocity every frame.
					particle.velocity += new Vector2(0, (float)random.Next(100) / 100);
                    // Each frame adds dt * (1 + interp) in total. Example: with 384 of 768 live,
                    // interp is 0.5 and time grows 0.025 per frame, so the 1.5 lifetime lasts 60
                    // frames; a nearly empty pool gives about 90.
                    particle.time += dt;
                    particle.time += dt * interp;
                    particle.size += particle.size_delta;
                    // Only particles added with big set, as by AddParticlesBurstBig, skip the 0.9
                    // per-frame damping.
                    if (!particle.isBigSplo)
                    {
                        particle.velocity.Y *= 0.9f;
                        particle.velocity.X *= 0.9f;
                    }
                    particle.position += particle.velocity;
                }

                for (int i2 = 0; i2 < this.ActiveParticles; ++i2)
                {
                    Particle particle2 = this.Particles[i2];

                    if (particle2.time < particle2.lifetime)
                    {
						
                    }
                    else
                    {
                        // Swaps the expired particle with the last live one and shrinks the live
                        // count. The --i2 makes the loop re-examine the particle just moved into
                        // this slot. Live order is not kept, but no object leaves the pool.
                        this.Particles[i2] = this.Particles[this.ActiveParticles - 1];
                        this.Particles[this.ActiveParticles - 1] = particle2;
                        --this.ActiveParticles;
                        --i2;
                    }
                }
            }
		}

		public void DrawParticles()
		{
            // Identity model matrix, so particle positions pass only through the current view and
            // projection; Pop at the end restores the previous matrix.
            Director.Instance.GL.ModelMatrix.Push();
            Director.Instance.GL.ModelMatrix.SetIdentity();

			Matrix4 mvp = Director.Instance.GL.GetMVP();
			
            this.ShaderProgram.SetUniformValue(this.ShaderProgram.FindUniform("MVP"), ref mvp);
            this.ShaderProgram.SetAttributeBinding(0, "iPosition");
            this.ShaderProgram.SetAttributeBinding(1, "iUV");
            this.ShaderProgram.SetAttributeBinding(2, "iColor");

			Director.Instance.GL.Context.SetShaderProgram(this.ShaderProgram);
			Director.Instance.GL.Context.SetTexture(0, this.ParticleDotTexture);
            
            Common.Assert(this.ActiveParticles <= this.imm_quads.MaxQuads);

            this.imm_quads.ImmBeginQuads((uint)this.ActiveParticles);
			
		    for (int index = 0; index < this.ActiveParticles; ++index)
		    {
		      Particle particle = this.Particles[index];

                // Each quad spans from position to position + size, with UV running 0 to 1 across
                // it and the same color on all four corners.
                this.imm_quads.ImmAddQuad(
					new VertexData() {
						position = particle.position + new Vector2(0, 0),
						uv = new Vector2(0, 0),
						color = particle.color
					},

					new VertexData() {
						position = particle.position + new Vector2(particle.size.X, 0),
						uv = new Vector2(1.0f, 0.0f),
						color = particle.color
					},

					new VertexData() {
						position = particle.position + new Vector2(0, particle.size.Y),
						uv = new Vector2(0, 1.0f),
						color = particle.color
					},

				new VertexData() {
						position = particle.position + new Vector2(particle.size.X, particle.size.Y),
						uv = new Vector2(1.0f, 1.0f),
						color = particle.color
					});
		    }

			this.imm_quads.ImmEndQuads();

			// Unbinds the shader and vertex buffer so later drawing does not inherit them.
			Director.Instance.GL.Context.SetShaderProgram(null);
			Director.Instance.GL.Context.SetVertexBuffer(0, null);
			Director.Instance.GL.ModelMatrix.Pop();
		}
		
		public void AddParticlesBurst(bool randomC, int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0.0f, float scale_multiplier = 1.0f)
		{
			for (int i = 0; i < count; ++i)
			{
				// jitter is added as one scalar to both X and Y of position and velocity,
				// identically for every particle; with randomC set, AddParticle replaces the
				// velocity anyway.
				Vector2 particlePosition = position + 1.0f * jitter;
				Vector2 particleVelocity = velocity + 1.0f * jitter;

				this.AddParticle(particlePosition, particleVelocity, color, scale_multiplier, false, randomC, false);
			}
		}

		public void AddParticlesLaser(int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0.0f, float scale_multiplier = 1.0f)
		{
			for (int i = 0; i < count; ++i)
			{
				Vector2 particlePosition = position + 1.0f * jitter;
				Vector2 particleVelocity = new Vector2(1.0f, 1.0f);

				// Sets this node's own Scale on every iteration. The velocity is always (1, 1)
				// before AddParticle multiplies it by its random factors.
				Scale = new Vector2(0.2f, 0.2f);

				this.AddParticle(particlePosition, particleVelocity, color, scale_multiplier, false, false, false);
			}
		}

		public void AddParticlesBurstRandomy(bool randomC, int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0.0f, float scale_multiplier = 1.0f)
		{
			for (int i = 0; i < count; ++i)
			{
				// Velocity is reduced to a direction. Each particle then gets speed jitter times a
				// factor of 1, 1.5, 2, 2.5 or 3, and its position is shifted by a random scalar on
				// both axes.
				velocity.Normalize();
				Vector2 particlePosition = position + (float)random.Next(5) * jitter * (1 + (float)random.Next(5) * 0.5f);
				Vector2 particleVelocity = velocity * jitter * (1 + (float)random.Next(5) * 0.5f);

				this.AddParticle(particlePosition, particleVelocity, color, scale_multiplier, false, randomC, false);
			}
		}

		public void AddParticlesBurstBig(bool randomC, int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0.0f, float scale_multiplier = 1.0f)
		{
			var maxSpeed = 30;
			for (int i = 0; i < count; ++i)
			{
				// Picks a random angle and a speed of U1 * sqrt(U2) * 30, with U1 and U2 uniform
				// in 0 to 1. Speeds reach up to 30 but cluster low, and the polar offset is added
				// to velocity. The big flag keeps these particles undamped in Update.
				double multiplierForSpeed = Math.Sqrt(random.NextDouble()) * maxSpeed;
				double randomAngle = random.NextDouble() * Math.PI * 2;
				double speed = random.NextDouble() * multiplierForSpeed;
  
 				double x = velocity.X + speed * Math.Cos(randomAngle);
				double y = velocity.Y + speed * Math.Sin(randomAngle);
				
				Vector2 particleVelocity = new Vector2((float)x, (float) y);

				this.AddParticle(position, particleVelocity, color, scale_multiplier, true, randomC, false);
			}
		}

		public void AddParticlesBurstF(bool randomC, int count, Vector2 position, Vector2 velocity, Vector4 color, float jitter = 0.0f, float scale_multiplier = 1.0f)
		{
			for (int i = 0; i < count; ++i)
			{
				Vector2 particlePosition = position + 1.0f * jitter;
				Vector2 particleVelocity = velocity + 1.0f * jitter;

				// Same as AddParticlesBurst but with brown set, so AddParticle overrides the
				// color's RGB.
				this.AddParticle(particlePosition, particleVelocity, color, scale_multiplier, false, randomC, true);
			}
		}
		

		public void AddParticle(Vector2 position, Vector2 velocity, Vector4 color, 
			float scale_multiplier, bool big, bool randomC, bool brown)
		{
            // Returns without adding anything when every pool slot is live.
            if (this.ActiveParticles >= this.Particles.Count)
                return;

			if (randomC)
			{
				// Random velocity from -12.5 to 11.5 on each axis; the randomC branch below
				// divides it by 1.5, e.g. -12.5 becomes about -8.33.
				velocity.X = random.Next(25) - 12.5f;
				velocity.Y = random.Next(25) - 12.5f;
			}

			Particle particle = this.Particles[this.ActiveParticles];
			particle.isBigSplo = big;
			particle.position = position;
			particle.velocity = velocity;
			particle.friction = Vector2.One;
			particle.color = color;

			if(randomC)
			{
				// Random channels from 0.01 to 0.99; alpha is then forced to 0.6 whatever the
				// input color.
				particle.color.R = (float)random.Next(1, 100) / 100;
				particle.color.G = (float)random.Next(1, 100) / 100;
				particle.color.B = (float)random.Next(1, 100) / 100;
			}

			particle.color.A = 0.6f;

			particle.time = 0.0f;
			particle.lifetime = 1.5f;
			// Base size is 12 * scale_multiplier, shrinking by 0.15 per frame before the
			// adjustments below.
			particle.size = Vector2.One * 12.0f * scale_multiplier;
			particle.size_delta = new Vector2(-0.15f, -0.15f);

			if (!randomC)
			{
				// Without randomC, velocity is multiplied by a random -15 to 14 on X and -1 to 8
				// on Y. Size and shrink rate are halved, so at scale 1 a particle starts at 6 and
				// shrinks 0.075 per frame.
				particle.velocity.X *= (float)random.Next(0, 30) - 15;
				particle.velocity.Y *= (float)random.Next(0, 10) - 1;

				particle.size /= 2;
				particle.size_delta /= 2;
			}
			else
			{
				particle.size /= 1.75f;
				particle.size_delta /= 1.75f;
				particle.velocity.X /= 1.5f;
				particle.velocity.Y /= 1.5f;
			}

			// Brown is applied after any random color, so it overrides randomC's channels.
			if(brown)
			{
				particle.color.R = 119/255f;
				particle.color.G = 142/255f;
				particle.color.B = 91/255f;
			}

			particle.gravity = 4.0f;

			this.ActiveParticles++;
		}
    }
}
