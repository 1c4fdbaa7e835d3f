/*
 * Draws one boss laser that first extends in negative Y and then sweeps sideways under its boss.
 * It collides as a Laser with radius 18. While the game is unpaused, it removes itself when the
 * boss is no longer on the board or the game ends.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;

namespace PSMGameJam2012Advent
{
	public class Laser : GameObject
	{
		Boss owner;
		/// <summary>
		/// true moves right, false left; it is chosen at random and flips at each edge.
		/// </summary>
		bool direction = false;
		/// <summary>
		/// Boss passes the laser's index plus 2.
		/// </summary>
		int laserSpeed;
		bool fullyDeployed = false;
		/// <summary>
		/// Counts updates between tip particles: the first particle comes on the 7th deployed
		/// update, then one every 6.
		/// </summary>
		int amountUntilParticalAdded;
		
		
		public Laser (Boss sender, Vector2 startPos, int speed)
		{
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			owner = sender;
			
			TextureInfo = Game.Instance.laserTexture;
			Color.A = 0.75f;
			Scale = new Vector2(20, 0);
			
			// Randomise position and attach to the boss
			Random r = new Random ();
			
			Position = startPos;
			// A start X more than 90 right of the boss X moves a further 0 to 99 right; the next
			// test moves one more than 80 left of it by 0 to 99 left. With boss X 20 and start X
			// 200, 260 > 170, so the laser moves right.
			if (Position.X + 60 > owner.Position.X + 150) {
				Position = new Vector2 (Position.X + r.Next (0, 100), Position.Y);
			}
			
			if (Position.X - 70 < owner.Position.X - 150) {
				Position = new Vector2 (Position.X - r.Next (0, 100), Position.Y);
			}
			
			// 1 is right 0 is left
			if (r.Next (0, 2) == 1) {
				direction = true;
			}
			
			laserSpeed = speed;
			
			
			CollisionDatas.Add(new Collider.CollisionEntry {
				type = Collider.CollisionEntityType.Laser, // Type
				owner = this, // Owner
				collider = this, // Collider
				center = () => GetCollisionCenter(this), // Center
				radius = () => 18 });
			
			amountUntilParticalAdded = 0;
			AddCollisionDatas();
		}
		
		public override void Update (float dt)
		{
			dt = AppMain.deltaTime;
			if (!Game.Instance.gameState.paused) {

				// Shrinks by 10 per update, ignoring dt. After 35 updates it reaches -350, and the
				// 36th clamps it, starts the loop sound once and turns on movement.
				if (Scale.Y > -350) {
					Scale = new Vector2(20, Scale.Y - 10);	
				} else {
					
					if (!fullyDeployed) Game.Instance.gameState.StartLaserLoop();
					Scale = new Vector2(20, -350);
					fullyDeployed = true;
				}
				
				if (fullyDeployed) HandleMovement (dt);
				
				if (!Game.Instance.gameState.GetBossIsAdded()) {
					Die();
				}
				
				if (Game.Instance.isGameOver ()) {
					Die ();
				}
			}
		}
		
		void HandleMovement (float dt)
		{
			if (amountUntilParticalAdded > 5) {
				// Position.Y + Scale.Y is the beam's far end, since Scale.Y is negative.
				Game.Instance.gameState.particles.AddParticlesLaser(1, new Vector2(Position.X, Position.Y + Scale.Y), new Vector2(0, 0), 
																				new Vector4(150/255f,0,0,0.2f), 
																				1f, 1.0f);
				amountUntilParticalAdded = 0;
			}
			amountUntilParticalAdded++;
			if (direction) {
				// Edge tests add laserSpeed, but the move is laserSpeed * dt cut to an int. With
				// speed 2 and dt 0.4, (int)0.8 is 0, so the beam stays still that update.
				if (Position.X + laserSpeed < owner.Position.X + owner.Scale.X - 50) {
					Move((int)(laserSpeed*dt));
				} else {
					direction = false;
				}
			} else {
				if (Position.X - laserSpeed > owner.Position.X + 30) {
					Move((int)(-(laserSpeed*dt)));
				} else {
					direction = true;
				}
			}
		}
		
		void Move (int x)
		{
			Position = new Vector2 (Position.X + x, Position.Y);
		}
		
		public Vector2 GetCollisionCenter (Node node)
		{
			Bounds2 localbounds = new Bounds2();
			node.GetlContentLocalBounds(ref localbounds);
			Vector2 worldCenter = node.LocalToWorld(localbounds.Center);
			// The collision centre sits 140 below the sprite's content centre; the center lambda
			// in the constructor calls this method.
			worldCenter.Y = worldCenter.Y - 140;
			return worldCenter;
		}
		
		public void Die ()
		{
			RemoveSelf();
			Game.Instance.gameState.RemoveChild(this, true);
		}
	}
}
