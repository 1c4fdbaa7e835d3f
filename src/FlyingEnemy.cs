using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using System.Diagnostics;

namespace PSMGameJam2012Advent
{
	public class FlyingEnemy : GameObject
	{
		Vector2 targetPos;
		Vector2 previousPos;
		
		/// <summary>
		/// Timer is stopped during pause so time paused does not count toward the next shot.
		/// </summary>
		Stopwatch enemyBulletTimer;
		float randomTimerValue;
		int maxSpeed;
		
		// Animation Stuff
		int frameCount;
		int animationPos;
		
		// is transitioning from up to down, so the fleeingUp target position isnt set twice
		bool fleeingPreviously = false; 
		
		public FlyingEnemy ()
		{
			animationPos = 0;
			TextureInfo = Game.Instance.angelTexture[animationPos];
			
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			
			Scale = TextureInfo.TextureSizef;
			
			// Random start point above the screen
			
			Random r1 = new Random ();
			// Starts at Y 600, X anywhere from -500 to 1399, so many spawn off-screen sideways.
			Position = new Vector2 (r1.Next (-500, 1400), 600);
			
			
			// First target point near the middle of the screen
			targetPos = new Vector2(400,300);
			
			enemyBulletTimer = new Stopwatch ();
			enemyBulletTimer.Start ();
			
			
			Random r2 = new Random();
			// Each shot waits 900 to 1999 ms; a fresh interval is drawn after every shot.
			randomTimerValue = r2.Next(900, 2000);
			
			
			CollisionDatas.Add(new Collider.CollisionEntry {
				type = Collider.CollisionEntityType.Enemy, // Type
				owner = this, // Owner
				collider = this, // Collider
				center = () => GetCollisionCenter(this), // Center
				radius = () => 27 }); // Radius
			
			AddCollisionDatas();
			
			maxSpeed = 2;
		}
		
		public override void Update (float dt)
		{
			dt = AppMain.deltaTime;
			if (!Game.Instance.gameState.paused) {
				enemyBulletTimer.Stop ();
				if (enemyBulletTimer.ElapsedMilliseconds > randomTimerValue) {
					enemyBulletTimer.Reset ();
					// A new Random per call is seeded from the clock, so enemies created in the
					// same tick share the sequence.
					Random r = new Random ();
					randomTimerValue = r.Next (900, 2000);
					
					//Fire down if not panicking
					if (!Game.Instance.gameState.fleeing) {
						Game.Instance.gameState.AddBulletDownEnemy(Position);
					}
				}
				enemyBulletTimer.Start ();
				// X AXIS MOVEMENT
						
				// Are we to the left or right of the target? change velocity to reflect this
				// Increase left or right as necessary.
				if (Position.X < targetPos.X) {
					if (velocity.X < maxSpeed) {
						// Velocity steps by 0.2 toward the target up to maxSpeed 2; it can end
						// just past 2 since the check runs before the step.
						velocity.X += 0.2f;
					}			
				}
				
				if (Position.X > targetPos.X) {
					if (velocity.X > -maxSpeed) {
						velocity.X -= 0.2f;
					}
				}
				
				// Y AXIS MOVEMENT
				if (Position.Y < targetPos.Y) {
					if (velocity.Y < maxSpeed) {
						velocity.Y += 0.2f;
					}
				}
				
				if (!Game.Instance.gameState.fleeing) {
					if (Position.Y > targetPos.Y) {
						if (velocity.Y > -maxSpeed) {
							// Upward correction is half the downward step, so enemies sink faster
							// than they climb.
							velocity.Y -= 0.1f;
						}
					}
					
					//If we are at our target, on the left 
					if (Position.X > targetPos.X) {
						// Within 5 pixels of the target on X, a new target is chosen; Y is not
						// checked.
						if (Position.X - targetPos.X < 5) {
							newTargetPos();
						}
					}
					
					//If we are at our target, on the right?
					if (Position.X < targetPos.X) {
						if (targetPos.X - Position.X < 5) {
							newTargetPos();
						}
					}
					
					//if we are at the target and pointed straight down, we wont be able to move left, so newpos is the best bet
					if (Position == previousPos) {
						if (targetPos.X - Position.X < 5) {
							newTargetPos();
						}
					}
				} else {
					
					// Runs once per flight: the target is raised 400, and the arrival checks run
					// only on this frame, so Die here needs the enemy already within 5 on X.
					if (!fleeingPreviously) {
						
						fleeingPreviously = true;
						
						// Keep X, raise the target by 400
						targetPos = new Vector2(targetPos.X, targetPos.Y + 400);
						
						//If we are at our target, on the left 
						if (Position.X > targetPos.X) {
							if (Position.X - targetPos.X < 5) {
								Die ();
							}
						}
					
						//If we are at our target, on the right?
						if (Position.X < targetPos.X) {
							if (targetPos.X - Position.X < 5) {
								Die ();
							}
						}
					
						if (Position == previousPos) {
							if (targetPos.X - Position.X < 5) {
								Die ();
							}
						}
						
					}
				}
				
				previousPos = Position;
				// velocity comes from GameObject; previousPos is stored before the move for the
				// stuck check.
				Position += velocity * dt;
				
				// Check for direction to set mirroring
				if (velocity.X < 0) {
					FlipU = true;
				} else {
					FlipU = false;
				}
				
				
				AnimateFrames ();
			
			} else {
				enemyBulletTimer.Stop ();
			}
			
			if (Game.Instance.isGameOver ()) {
				Game.Instance.gameState.particles.AddParticlesBurstBig (true, 10, Position, new Vector2 (1, 1), 
																 new Vector4 (100, 100, 100, 1), 1f, 1.0f);
				Die ();
			}
		}
		
		void AnimateFrames ()
		{
			if (frameCount < 8) {
				frameCount++;
			} else {
				// Only frames 0 and 1 are used, alternating every ninth frame.
				if (animationPos < 1) {
					animationPos++;
				} else {
					animationPos--;
				}
				
				frameCount = 0;
			}
			TextureInfo = Game.Instance.angelTexture [animationPos];
		}
		
		void Die ()
		{
			Game.Instance.EnemyRemoved();
			RemoveSelf ();
			Game.Instance.gameState.RemoveChild (this, true);
		}
		
		// Random new target point on screen
		public void newTargetPos (){
			Random r = new Random();
			Random r2 = new Random();
			targetPos = new Vector2(r.Next(0, 900), r2.Next(280,490));
		}
		
		
		public override void CollisionRecieved (Collider.CollisionEntityType collisionType)
		{
			// A second bullet in the same collision pass finds the enemy already removed.
			if (!IsRunning) return;
			Game.Instance.gameState.particles.AddParticlesBurst (true, 20, Position, new Vector2 (3, 6), 
																 new Vector4 (150/255f, 0, 0, 1), 1f, 1.0f);
			
			// Unscheduled first so Update cannot run again on a destroyed enemy; Die counts the
			// removal.
			Scheduler.Instance.UnscheduleUpdateForTarget(this);
			
			Game.Instance.gameState.playEDie();
			Game.Instance.AddScore(50);
			enemyBulletTimer = null;
			Die ();
		}
	}
	
	
}
