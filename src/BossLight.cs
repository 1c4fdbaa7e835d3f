/*
 * Draws one blinking, destructible light that follows its Boss at a fixed X offset and collides as
 * an Enemy with radius 33. A collision, the boss leaving the board or game over all send it
 * through Die, which lowers the owner's health by one.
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
	public class BossLight : GameObject
	{
		Boss owner;
		int offset;
		int animateFrameC = 0;
		
		public BossLight (Boss sender, int off)
		{
			offset = off;
			
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
			owner = sender;
			
			TextureInfo = Game.Instance.bossCircleTexture;
			Scale = TextureInfo.TextureSizef;
			// The first Y uses the owner's full height, but the first unpaused Update moves the
			// light to height / 2.35.
			Position = new Vector2(owner.Position.X + offset, owner.Position.Y + owner.Scale.Y);
			
			
			CollisionDatas.Add(new Collider.CollisionEntry {
				type = Collider.CollisionEntityType.Enemy, // Type
				owner = this, // Owner
				collider = this, // Collider
				center = () => GetCollisionCenter(this), // Center
				radius = () => 33 });
			
			AddCollisionDatas();
		}
		
		public override void Update (float dt)
		{
			if (!Game.Instance.gameState.paused) {
				// Re-read each update, so the light rides the boss down and back out.
				Position = new Vector2(owner.Position.X + offset, owner.Position.Y + owner.Scale.Y/2.35f);
			}
			
			if (!Game.Instance.gameState.GetBossIsAdded()) {
				Die();
			}
			
			if (Game.Instance.isGameOver ()) {
				Die ();
			}
			
			// The blink cycle is 40 updates long. Counts 1 to 19 show the off texture and 20 to 40
			// the lit one. At 40 the count resets to 0 and is raised to 1, so the lit texture
			// holds one extra update.
			if (animateFrameC < 20) {
				TextureInfo = Game.Instance.bossCircleTextureOff;
			} else if (animateFrameC < 40) {
				TextureInfo = Game.Instance.bossCircleTexture;
			} else {
				animateFrameC = 0;
			}
			animateFrameC++;
		}
		
		 
		public override void CollisionRecieved (Collider.CollisionEntityType collisionType)
		{
			// The collision type is ignored, so any contact removes the light.
			Die ();
		}

		/// <summary>
		/// Every path to removal goes through here; a light already removed is passed over, so each
		/// light costs the boss one health and plays the crack sound once.
		/// </summary>
		public void Die ()
		{
			if (!IsRunning) return;
			Game.Instance.gameState.PlayCrackSound ();
			owner.ReduceHealthByOne ();
			Scheduler.Instance.UnscheduleUpdateForTarget (this);
			Game.Instance.gameState.RemoveChild (this, true);
		}
	}
}
