/*
 * Moves a projectile in a straight line on each unpaused update and removes it when it leaves the
 * play area, reaches the ground, hits something or the game ends. The constructor picks the
 * texture, collision type and radius by whether the player fired it, then registers the bullet
 * with the scheduler and the collider. Every exit goes through Die. Its dead flag makes removal
 * happen once, so the game state's count of enemy bullets drops only once per enemy bullet.
 */
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;

namespace PSMGameJam2012Advent
{
	public class Bullet : GameObject
	{
        public Bullet(Vector2 v, Vector2 pos, float r, bool createdByPlayer) : base()
        {
            Position = pos;
            velocity = v;
            
			Rotate(r);
			CenterSprite();
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);

			this.createdByPlayer = createdByPlayer;
			
			if(createdByPlayer){
				this.TextureInfo = Game.Instance.bulletTexture;
	            Scale = TextureInfo.TextureSizef;
		        // Player bullets get a 5-unit collision radius of type Bullet, and enemy bullets
		        // get 14 of type EnemyBullet, so enemy shots are touched from farther away.
		        var collisionData = new Collider.CollisionEntry { 
                    type = Collider.CollisionEntityType.Bullet, 
                    owner = this, 
                    collider = this,
                    center = () => GetCollisionCenter(this), 
                    radius = () => 5.0f };

                this.CollisionDatas.Add(collisionData);
			} else {
				this.TextureInfo = Game.Instance.eBulletTexture;
	            Scale = TextureInfo.TextureSizef;
				Color.R = 100;
		        var collisionData = new Collider.CollisionEntry { 
                    type = Collider.CollisionEntityType.EnemyBullet, 
                    owner = this, 
                    collider = this,
                    center = () => GetCollisionCenter(this), 
                    radius = () => 14.0f };

                this.CollisionDatas.Add(collisionData);
			}
			// The collider only receives what is already in CollisionDatas, so this must come
			// after the entry is added in either branch.
			AddCollisionDatas();
        }


        public override void Update(float dt)
        {
            // The dt argument is replaced by the game's global frame time, so velocity is measured
            // per unit of AppMain.deltaTime.
            dt = AppMain.deltaTime;
			Rotate(0.05f);
        	if(createdByPlayer)
        	{
                if (!Game.Instance.gameState.paused)
                {
                    Position += velocity * dt;
                }
        	} else {
                if (!Game.Instance.gameState.paused)
                {
                    Position += velocity * dt;
                }
			}
			
			// The play area is X 0 to 950 and Y up to 600, and the ground test below covers the
			// bottom edge.
			if(Position.X < 0)
			{
				Die();
			}
			if(Position.X > 950.0f)
			{
				Die();
			}
			if(Position.Y > 600.0f)
			{
				Die();
			}
			
			checkIfHitGround();
			
			// The checks don't stop after the first, so Die passes over a bullet already dead.
			if(Game.Instance.isGameOver())
			{
				Die();
			}
        }
		
		public void checkIfHitGround()
		{
			// A Y below 95 counts as the ground. The burst is placed at the position the bullet
			// had when it died.
			if(Position.Y < 95.0f)
			{
				Die();
				Game.Instance.gameState.particles.AddParticlesBurstF(true, 5, Position, new Vector2(3, 6), new Vector4(180 / 255f, 10 / 255f, 0, 1), 1, 1);
			}
		}

        public override void CollisionRecieved(Collider.CollisionEntityType collisionType)
        {
			if(this.createdByPlayer)
			{
				Game.Instance.gameState.particles.AddParticlesBurst(true, 5, Position, new Vector2(3, 6), new Vector4(0, 0, 120 / 255f, 1), 1, 1);
			} else {
				Game.Instance.gameState.particles.AddParticlesBurst(true, 5, Position, new Vector2(3, 6), new Vector4(120 / 255f, 0, 0, 1), 1, 1);
			}
            Die();
        }

        public void Die()
        {
			if(dead) return;
			dead = true;
			// Only enemy bullets are counted by the game state, so only they lower that count.
			if(!createdByPlayer)
				Game.Instance.gameState.ReduceNumberOfBullets();
			
			Scheduler.Instance.UnscheduleUpdateForTarget(this);
            Game.Instance.gameState.RemoveChild(this, true);
        }
		
		public bool dead = false;
		private bool createdByPlayer;
	}
}
