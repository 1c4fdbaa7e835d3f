/*
 * Moves the lava one unit at a time between Y -81 and one unit above its starting Y. Update never
 * changes the counters. Callers feed them through the two RaiseAmountOfTime methods, and each call
 * clears the other counter, so only an unbroken run of one kind moves the lava.
 */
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
	public class Lava : GameObject
	{
		int countUntilSetDown;
		int numberToReachUntilLower1PX;
		int countUntilSetRaise;
		int numberToReachUntilRaise1PX;
		int bottomPosition;
		int topPosition;
		
		public Lava ()
		{
			bottomPosition = -80;
			numberToReachUntilLower1PX = 50;
			numberToReachUntilRaise1PX = 15;
			countUntilSetRaise = 0;
			// Read before this class sets any position, so the upper limit is the node's starting
			// Y.
			topPosition = (int)Position.Y;
			Scheduler.Instance.ScheduleUpdateForTarget(this, 0, false);
		}
		
		public override void Update(float dt)
		{
			//Lower down
			if (!(countUntilSetDown < numberToReachUntilLower1PX)) {
				countUntilSetDown = 0;
				// Runs after 50 calls in a row to RaiseAmountOfTimeBelowGround; testing against
				// bottomPosition - 1 lets Y reach -81. X is always reset to 0.
				if (Position.Y > bottomPosition-1) Position = new Vector2(0, Position.Y - 1);
			}
			
			//Raise
			if (!(countUntilSetRaise < numberToReachUntilRaise1PX)) {
				countUntilSetRaise = 0;
				// Runs after 15 calls in a row to RaiseAmountOfTimeAboveGround, up to topPosition
				// + 1.
				if (Position.Y < topPosition+1) Position = new Vector2(0, Position.Y + 1);
			}
		}

		
		public void RaiseAmountOfTimeAboveGround ()
		{
			countUntilSetRaise++;
			countUntilSetDown = 0;
		}
		
		
		public void RaiseAmountOfTimeBelowGround ()
		{
			countUntilSetRaise = 0;
			countUntilSetDown++;
		}
	}
}
