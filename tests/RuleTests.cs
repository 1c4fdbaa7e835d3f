/*
 * Checks single rules directly rather than through whole jobs: circle collisions between two
 * lists, high-score ranking and saving, keyboard entry, multiplier loss, oxygen refill, and two
 * endings while a boss is up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PSMGameJam2012Advent;
using Sce.PlayStation.Core;
using Xunit;
using static PSMGameJam2012Advent.Tests.Play;

namespace PSMGameJam2012Advent.Tests
{
	/// <summary>The rules the jobs rest on, and the faults mended in them.</summary>
	public class RuleTests
	{
		class Probe : GameObject
		{
			public List<Collider.CollisionEntityType> hits = new List<Collider.CollisionEntityType>();

			public override void CollisionRecieved(Collider.CollisionEntityType type)
			{
				hits.Add(type);
			}
		}

		/// <summary>
		/// Builds an entry whose centre is fixed at (x, 0) with a fixed radius; the probe owning it
		/// records each type it is told it hit.
		/// </summary>
		static Collider.CollisionEntry Entry(Probe owner, Collider.CollisionEntityType type, float x, float radius)
		{
			return new Collider.CollisionEntry { type = type, owner = owner, collider = owner, center = () => new Vector2(x, 0), radius = () => radius };
		}

		[Fact]
		public void CirclesHitWhenCloserThanTheirRadiiAndEachFirstListEntryReportsOneHit()
		{
			Probe bullet = new Probe(), near = new Probe(), nearer = new Probe(), touching = new Probe(), apart = new Probe();
			// The bullet at 0 has radius 10. The entry at 20 with radius 10 sits exactly at 20,
			// equal to the radii sum, and is not hit. The entry at 14 is hit, since 14 is under
			// 15. The entry at 1 also overlaps, but the bullet reports only its first hit.
			new Collider().radiusCheck(
				new List<Collider.CollisionEntry> { Entry(bullet, Collider.CollisionEntityType.Bullet, 0, 10) },
				new List<Collider.CollisionEntry> { Entry(apart, Collider.CollisionEntityType.Enemy, 20, 10), Entry(near, Collider.CollisionEntityType.Enemy, 14, 5), Entry(nearer, Collider.CollisionEntityType.Enemy, 1, 5) });
			Assert.Equal(new[] { Collider.CollisionEntityType.Enemy }, bullet.hits);
			Assert.Equal(new[] { Collider.CollisionEntityType.Bullet }, near.hits);
			Assert.Empty(nearer.hits);
			Assert.Empty(apart.hits);

			// Both first-list entries overlap the one at 5 (distances 5 and 3, both under 10), so
			// it is hit twice.
			new Collider().radiusCheck(
				new List<Collider.CollisionEntry> { Entry(bullet, Collider.CollisionEntityType.Bullet, 0, 5), Entry(nearer, Collider.CollisionEntityType.Bullet, 2, 5) },
				new List<Collider.CollisionEntry> { Entry(touching, Collider.CollisionEntityType.Enemy, 5, 5) });
			Assert.Equal(2, touching.hits.Count);
		}

		[Fact]
		public void OnlyAScoreAboveTheEighthRanksAndATieRanksBelow()
		{
			File.Delete("/Documents/names.dat");
			Start();
			HighScoreBoard board = new HighScoreBoard();
			// The eighth default score is 16000, so 12000 fails and 20000 ranks; a tie with the
			// sixth's 20000 is placed after it.
			Assert.False(board.CheckIfReachesScoreBoard(12000));
			Assert.True(board.CheckIfReachesScoreBoard(20000));
			board.SaveHighScore(20000, "TIE");
			Assert.Equal(new[] { "FED", "C.J", "GDD", "G.S", "TIM", "SAF", "TIE", "KAT" }, JobTests.SavedNames());
			Assert.Equal(new[] { 40000, 36000, 32000, 28000, 24000, 20000, 20000, 16000 }, JobTests.SavedScores());
		}

		[Fact]
		public void TheKeyboardStopsAtItsEdgesAndAtThreeLetters()
		{
			Start();
			Keyboard keyboard = new Keyboard();
			// Square on an empty name and Up on the top row change nothing. Three Downs from A
			// stop at S, the bottom row, and Right gives T. Square then deletes T, Cross re-enters
			// it, and Square deletes it again.
			Frames(1, "Square");
			Frames(1, "Up");
			Frames(1, "Cross");
			Frames(1, "Down");
			Frames(1);
			Frames(1, "Down");
			Frames(1);
			Frames(1, "Down");
			Frames(1, "Cross");
			Frames(1, "Right");
			Frames(1, "Cross");
			Frames(1, "Right");
			Frames(1, "Cross");
			Assert.Equal("AST", keyboard.name.Text);
			Frames(1, "Square");
			Frames(1, "Cross");
			Frames(1, "Square");
			Assert.Equal("AS_", keyboard.name.Text);
		}

		[Fact]
		public void ALostLifeDropsTheMultiplierByUpToFiveButNotBelowOne()
		{
			Run();
			// Losing a life takes 5 off the multiplier: 7 becomes 2, and 2 stops at 1.
			Display.amountToMultiplyBy = 7;
			Display.playerHealth = 1;
			Display.removeHealth();
			Assert.Equal(2, Display.amountToMultiplyBy);
			Display.playerHealth = 1;
			Display.removeHealth();
			Assert.Equal(1, Display.amountToMultiplyBy);
		}

		[Fact]
		public void OxygenThatRanOutWaitsBeforeItRefills()
		{
			Run();
			Display.oxygenUsed();
			Display.oxygenNotUsed();
			Assert.Equal(Display.maxOxLevel, Display.oxLevel);
			while (Display.oxLevel > 0) Display.oxygenUsed();
			// After oxygen runs out, 21 refill steps leave it at 0; each step after that adds 1,
			// so two more give 2.
			for (int i = 0; i < 21; i++) Display.oxygenNotUsed();
			Assert.Equal(0, Display.oxLevel);
			Display.oxygenNotUsed();
			Display.oxygenNotUsed();
			Assert.Equal(2, Display.oxLevel);
		}

		[Fact]
		public void QuittingWhileTheFirstBossRisesEndsTheGameAndReturnsToTheTitle()
		{
			Run();
			Until(() => Actors<Boss>().Length == 1, 2600);
			Frames(1, "Start");
			Frames(1, "Triangle");
			Frames(5);
			Assert.True(State.gameOver);
			Assert.Empty(Actors<Boss>());
			Frames(1, "Start");
			Frames(1);
			Assert.False(Game.Instance.isRunning);
		}

		[Fact]
		public void LosingTheLastLifeWhileABossIsUpPlaysTheMenuMusicLast()
		{
			Run();
			Until(() => Actors<Boss>().Length == 1, 2600);
			// Console output is captured because the audio stub prints each sound, and it is
			// restored before asserting.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			Display.livesC = 0;
			Display.playerHealth = 1;
			State.AddBulletDownEnemy(new Vector2(ThePlayer.Position.X, ThePlayer.Position.Y + 60));
			Until(() => State.gameOver, 10);
			Frames(5);
			Console.SetOut(console);
			Assert.Empty(Actors<Boss>());
			string played = output.ToString();
			Assert.True(played.LastIndexOf("sound: Music_Nun_Menu_Loop.mp3") > played.LastIndexOf("sound: Music_Gameplay"), played);
		}
	}
}
