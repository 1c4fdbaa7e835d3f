/*
 * Controls a ground enemy that walks in from one side of the screen and fires at random timed
 * intervals. It is removed when hit, when it walks off the far side or when the game ends. Spawn
 * side, speed and look are chosen at random in the constructor. Firing compares a millisecond
 * timer with a random threshold; after a pause the timer restarts and the threshold is halved,
 * which shortens the wait. Every removal goes through Die, which tells Game the enemy is gone.
 */
using System;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;

namespace PSMGameJam2012Advent
{
	public class WalkingEnemy : GameObject
	{
		Vector2 previousPos;
		Timer enemyBulletTimer;
		float randomTimerValue;
		bool comingFromLeft;
		public bool hasDied = false;
		bool wasPreviouslyPaused = false;
		int frameCount,animationPos;
		
		int characterNumber;
		
		public WalkingEnemy()
		{
			Random rand = new Random();
			// Next(0,3) gives 0, 1 or 2, and only 1 uses the second texture set.
			characterNumber = rand.Next(0,3);
			
			if(characterNumber == 1)
			{
				TextureInfo = Game.Instance.walkingEnemyTexture2[0];
			} else {
				TextureInfo = Game.Instance.walkingEnemyTexture[0];
			}
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);

			Scale = TextureInfo.TextureSizef;
			
			wasPreviouslyPaused = false;

			Random spawnRandom = new Random ();
			
				
				// Rolls of 31 to 99 pass, so 69 of 100 possible rolls spawn on the left at X -89
				// to -40 with speed 1 or 2. The rest spawn on the right at X 940 to 989 with speed
				// -2.
				if(spawnRandom.Next(0,100) > 30)
				{
					Position = new Vector2(-spawnRandom.Next(40, 90), 96.0f);
					velocity = new Vector2(new Random().Next(1,3), 0.0f);
					comingFromLeft = true;
				} else {
					Position = new Vector2(900 + spawnRandom.Next(40, 90), 96.0f);
					velocity = new Vector2(-2.0f, 0.0f);
					comingFromLeft = false;
				}

			enemyBulletTimer = new Timer();
			
			Random newRand = new Random();
			// The first shot comes after 1000 to 5999 ms.
			randomTimerValue = newRand.Next(1000, 6000);
			
			//Set up our collision boundaries
			var collisionData = new Collider.CollisionEntry { 
                type = Collider.CollisionEntityType.GroundEnemy, 
                owner = this, 
                collider = this,
                center = () => GetCollisionCenter(this), 
                radius = () => 17.0f };

            this.CollisionDatas.Add(collisionData);
            
			AddCollisionDatas();
		}
		
		public override void Update(float dt)
		{
            dt = AppMain.deltaTime;
			// Runs on the first unpaused update after a pause. For example, a 4000 ms threshold
			// becomes 2000 and the count restarts from 0.
			if(wasPreviouslyPaused && !Game.Instance.gameState.paused)
			{
				enemyBulletTimer.Reset();
				randomTimerValue /= 2;
			}
			if(!Game.Instance.gameState.paused)
			{
			wasPreviouslyPaused = false;
			if(!hasDied)
			{
				AnimateFrames();
				if(velocity.X < 0)
				{
					FlipU = true;
				} else {
					FlipU = false;
				}
				
				if(enemyBulletTimer.Milliseconds() > randomTimerValue)
				{
					enemyBulletTimer.Reset();
					
					Random ran = new Random();
					// Later shots wait 3000 to 7999 ms.
					randomTimerValue = ran.Next(3000, 8000); 
					
					// Enemies from the left fire through Game and enemies from the right through
					// the game state; either way the shot starts 10 units above the enemy.
					if(!comingFromLeft)
					{
						Game.Instance.gameState.AddBulletLeftEnemy(new Vector2(Position.X, Position.Y+10));
					} else {
						Game.Instance.AddEnemyBulletRight(new Vector2(Position.X, Position.Y+10));
					}
				}
				
				Position += velocity * dt;
				previousPos = Position;
				
				if(Game.Instance.isGameOver())
				{
					Game.Instance.gameState.particles.AddParticlesBurstBig(true,10, Position, new Vector2(1, 1), new Vector4(100, 0, 100, 1), 1, 1);
					Die();
				}
				// The walk-off limits, -150 and 1050, are past the spawn ranges, so fresh enemies
				// aren't removed at once; at game over Die has already run.
				else if(Position.X > 1050.0f)
				{
					hasDied = true;
					Die();
				} else if(Position.X < -150)
				{
					hasDied = true;
					Die();
				}
				
			}
			} else {
				wasPreviouslyPaused = true;
			}
		}
		
		void AnimateFrames()
		{
			// The frame advances on every ninth call and cycles through positions 0 to 3 in the
			// chosen texture set.
			if(frameCount < 8)
			{
				frameCount++;
			} else {
				if(animationPos < 3)
				{
					
					animationPos++;
				} else
				{
					animationPos = 0;
				}
				frameCount = 0;
			}
				
			if(characterNumber == 1)
			{
				TextureInfo = Game.Instance.walkingEnemyTexture2[animationPos];
			} else {
				TextureInfo = Game.Instance.walkingEnemyTexture[animationPos];
			}
		}
		
        public override void CollisionRecieved(Collider.CollisionEntityType collisionType)
        {
			Game.Instance.gameState.particles.AddParticlesBurst(true, 20, Position, new Vector2(3, 6), new Vector4(150 / 255f, 0, 0, 1), 1, 1);
            // A hit is worth 30 points.
            Game.Instance.AddScore(30);
            Die();
        }
		
		public void Die()
		{
			// Setting hasDied stops Update from doing anything further, before the enemy is
			// unscheduled and removed from the game state.
			hasDied = true;
			Game.Instance.EnemyRemoved();
			enemyBulletTimer = null;
			Scheduler.Instance.UnscheduleUpdateForTarget(this);
			Game.Instance.gameState.playEDie();
			Game.Instance.gameState.RemoveChild(this, true);
		}
	}
}
