/*
 * Drives the boss fight. The boss's Y falls from 605 to 405, where it is held while its lasers are
 * created once. When health reaches zero it earns 500 points and moves its Y back toward 1000,
 * then removes itself. The two BossLights added in the constructor each call ReduceHealthByOne
 * when they are removed, so with health 2 both lights must go before the retreat starts.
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
	public class Boss : GameObject
	{
		/// <summary>
		/// Filled once by createLasers; each Laser also keeps this boss as its owner to bound its
		/// sweep.
		/// </summary>
		Laser[] laserCollection;
		bool hitPosition;
		bool lasersCreated;
		bool isRetreating;
		/// <summary>
		/// Starts at 2, matching the two BossLights the constructor adds.
		/// </summary>
		int health;
		int retreatingValue;
		int difficulty;
		
		public Boss (int difficultyA)
		{
			difficulty = difficultyA;
			retreatingValue = 1000;
			health = 2;
			
			TextureInfo = Game.Instance.bossTexture;
			Scale = TextureInfo.TextureSizef;
			Position = new Vector2(20, 605);
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			
			// Offsets 140 and 690 place the lights along the boss's width; 4 is the draw order
			// passed to AddChild.
			Game.Instance.gameState.AddChild(new BossLight(this, 140), 4);
			Game.Instance.gameState.AddChild(new BossLight(this, 690), 4);
		}
		
		public override void Update (float dt)
		{
			// The scheduler's dt is replaced by the game-wide AppMain.deltaTime.
			dt = AppMain.deltaTime;
			// Come up
			if (!Game.Instance.gameState.paused) {
				if (!isRetreating) {
					if (!hitPosition) {
						if (Position.Y > 405) {
							// At 3 units per dt unit, with dt 1 the 200-unit drop from 605 takes
							// about 67 updates.
							Position = new Vector2 (Position.X, Position.Y - 3 * dt);
						} else {
							hitPosition = true;
						}
					} else {
						Position = new Vector2 (Position.X, 405);
						if (!lasersCreated) {
							createLasers ();
							lasersCreated = true;
						}
					}

					// Checked only while not retreating, so the 500 points are added once: the
					// next update takes the retreat branch.
					if (!(health > 0)) {
						isRetreating = true;
						Game.Instance.AddScore (500);
					}

				} else {
					if (Position.Y < retreatingValue) {
						// A fixed 6 units per update that ignores dt; from 405 it takes 100
						// updates to reach 1000.
						Position = new Vector2 (Position.X, Position.Y + 6);
						Game.Instance.gameState.BossDead ();
					} else {
						Die ();
					}
				}
			}
			
			// Outside the pause check, so game over removes the boss even while paused.
			if (Game.Instance.isGameOver ()) {
				Die ();
			}
		}
		
		public void createLasers ()
		{
			
			// Laser count is difficulty minus one, capped at 4: difficulty 3 gives two lasers with
			// speeds 2 and 3, and difficulty 7 gives four.
			difficulty--;
			if (difficulty > 4) {
				difficulty = 4;
			}
			
			laserCollection = new Laser[difficulty];
			
			Random r = new Random ();
			// One random X is shared by every laser and lies between the boss X and that X plus
			// its width minus 90.
			Vector2 startPos = new Vector2 (Position.X + r.Next (0, (int)Scale.X - 90), Position.Y + 40);
			
			for (int i = 0; i < difficulty; i++) {
				laserCollection [i] = new Laser (this, startPos, i + 2);
				Game.Instance.gameState.AddChild (laserCollection [i]);
			}
		}
		
		public void Die ()
		{
			// The retreat brings the gameplay music back; at game over the board's menu music stays.
			if (!Game.Instance.isGameOver ()) {
				Game.Instance.gameState.StartGPSong ();
			}
			Game.Instance.gameState.StopLaserLoop ();
			
			
			Scheduler.Instance.UnscheduleUpdateForTarget(this);
			Game.Instance.gameState.RemoveChild(this, true);
		}
		
		public void ReduceHealthByOne ()
		{
			health--;
		}
		
	}
}
