/*
 * Drives the whole game through the Play helpers. The first test runs the built program as its own
 * process and feeds it a pad script on standard input. Every other test builds a fresh engine and
 * game with Start or Run, holds pad buttons for counted frames, and then checks the game state,
 * the player and the user interface. Actors are found as direct children of the game-state node,
 * and private fields are read by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PSMGameJam2012Advent;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;
using static PSMGameJam2012Advent.Tests.Play;

namespace PSMGameJam2012Advent.Tests
{
	/// <summary>One test for each job the game offers.</summary>
	public class JobTests
	{
		[Fact]
		public void TheProgramLoadsToTheTitleMenuAndClosesWhenItsInputEnds()
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "PSMGameJam2012Advent.dll")
			{
				WorkingDirectory = AppContext.BaseDirectory,
				RedirectStandardInput = true,
				RedirectStandardOutput = true
			};
			using (Process game = Process.Start(start))
			{
				// The script is twenty empty frames, a comment line the reader skips, then ten
				// more; closing input makes the next read return null, which exits the game with
				// code 0.
				game.StandardInput.Write("20\n# the title menu\n10\n");
				game.StandardInput.Close();
				// Output is read to its end before waiting, so a full pipe cannot stall the child
				// while the test waits on it.
				string output = game.StandardOutput.ReadToEnd();
				Assert.True(game.WaitForExit(60000));
				Assert.Equal(0, game.ExitCode);
				Assert.Contains("sound: Music_Nun_Menu_Loop.mp3", output);
				Assert.Contains("screen: ", output);
			}
		}

		[Fact]
		public void TheTitleMenuShowsCreditsAndControlsAndCrossStartsARun()
		{
			Start();
			Assert.Null(Field<SpriteUV>(State, "loading").Parent);
			SpriteUV credits = Field<SpriteUV>(State, "credits"), controls = Field<SpriteUV>(State, "controls");
			Frames(5, "Circle");
			Assert.True(credits.Color.A > 0);
			Frames(5, "Triangle");
			Assert.Equal(0, credits.Color.A);
			Assert.True(controls.Color.A > 0);
			Assert.False(Game.Instance.isRunning);

			// Cross starts a run: the player is not alive at first, appears high on the 544-pixel
			// screen, then lands at Y 96 within 80 frames with five health and three lives.
			Frames(1, "Cross");
			Assert.True(Game.Instance.isRunning);
			Assert.False(ThePlayer.isAlive);
			Frames(2);
			Assert.True(ThePlayer.Position.Y > 500);
			Until(() => ThePlayer.isAlive, 80);
			Assert.Equal(96, ThePlayer.Position.Y);
			Assert.Equal(5, Display.playerHealth);
			Assert.Equal(3, Display.livesC);
		}

		[Fact]
		public void ThePlayerMovesWithinTheScreenAndDigsWhileOxygenLasts()
		{
			Run();
			// Run leaves X at 400, and the expected values imply 4 pixels a frame: 10 frames right
			// give 440 and 15 left give 380; 140 more right would pass the 960-pixel width, so X
			// stops between 912 and 920.
			Frames(10, "Right");
			Assert.Equal(440, ThePlayer.Position.X);
			Frames(15, "Left");
			Assert.Equal(380, ThePlayer.Position.X);
			Frames(140, "Right");
			Assert.InRange(ThePlayer.Position.X, 912, 920);

			Frames(10, "Down Left");
			Assert.True(ThePlayer.isUnderground);
			Assert.InRange(ThePlayer.Position.X, 912, 920);
			Assert.True(Display.oxLevel < Display.maxOxLevel);
			// With Down still held, the player is expected out of the ground only once oxygen is
			// at zero.
			Until(() => !ThePlayer.isUnderground, 250, "Down");
			Assert.Equal(0, Display.oxLevel);

			Frames(30);
			Assert.Equal(96, ThePlayer.Position.Y);
			Assert.True(Display.oxLevel > 0);
		}

		[Fact]
		public void EachFireButtonShootsItsWayOnceEvery300Ms()
		{
			Run();
			// At 60 frames a second, 7 frames of Circle last about 117 ms, too soon for a second
			// bullet; 27 frames last 450 ms, past one 300 ms wait but not two.
			Frames(1, "Circle");
			Assert.Single(Actors<Bullet>(), bullet => bullet.velocity == new Vector2(10, 0));
			Frames(6, "Circle");
			Assert.Single(Actors<Bullet>());
			Frames(20, "Circle");
			Assert.Equal(2, Actors<Bullet>().Length);
			Frames(1);
			Frames(1, "Square");
			Assert.Single(Actors<Bullet>(), bullet => bullet.velocity == new Vector2(-10, 0));
			Frames(1);
			Frames(1, "Triangle");
			Assert.Single(Actors<Bullet>(), bullet => bullet.velocity == new Vector2(0, 10));
		}

		[Fact]
		public void EnemiesComeUpToACapThatRisesEveryTenSeconds()
		{
			// Health is refilled each frame so the player survives. The first 300 frames (5
			// seconds) reach at most five enemies, and a sixth must follow within 400 more, as the
			// tenth second passes.
			Run(true);
			int most = 0;
			Func<int> onScreen = () => Actors<FlyingEnemy>().Length + Actors<WalkingEnemy>().Length;
			for (int frame = 0; frame < 300; frame++)
			{
				Display.playerHealth = Display.maxHealth;
				Frames(1);
				Assert.Equal(State.numberOfEnemies, onScreen());
				most = Math.Max(most, onScreen());
			}
			Assert.Equal(5, most);
			Until(() => { Display.playerHealth = Display.maxHealth; return onScreen() == 6 && State.numberOfEnemies == 6; }, 400);
		}

		[Fact]
		public void ShootingAnEnemyScoresItsPointsTimesTheMultiplierAndCountsItOnce()
		{
			Run(true);
			Frames(20);
			// With a multiplier of 2, a flying enemy must add 100 and a walking one 60. Each is
			// set 150 pixels right of the player at its kind's height, stopped, and shot with
			// Circle.
			Display.amountToMultiplyBy = 2;
			bool flyingShot = false, walkingShot = false;
			for (int i = 0; i < 12 && !(flyingShot && walkingShot); i++)
			{
				GameObject[] enemies = Actors<GameObject>().Where(e => e is FlyingEnemy || e is WalkingEnemy).ToArray();
				GameObject enemy = enemies.FirstOrDefault(e => e is FlyingEnemy ? !flyingShot : !walkingShot) ?? enemies[0];
				int score = Display.scoreC, count = State.numberOfEnemies;
				enemy.Position = new Vector2(ThePlayer.Position.X + 150, enemy is FlyingEnemy ? 89 : 96);
				enemy.velocity = new Vector2(0, 0);
				Display.playerHealth = Display.maxHealth;
				Frames(1, "Circle");
				Until(() => !enemy.IsRunning, 20);
				Assert.Equal(score + (enemy is FlyingEnemy ? 100 : 60), Display.scoreC);
				Assert.Equal(count - 1, State.numberOfEnemies);
				flyingShot |= enemy is FlyingEnemy;
				walkingShot |= enemy is WalkingEnemy;
				Frames(20);
			}
			Assert.True(flyingShot && walkingShot);

			Until(() => Actors<FlyingEnemy>().Length > 0, 300);
			FlyingEnemy flyer = Actors<FlyingEnemy>()[0];
			flyer.Position = new Vector2(400, 300);
			int before = Display.scoreC;
			// Two bullets reach the same flyer in one frame; it must score 50 times the multiplier
			// once, and the count must still match the enemies on screen.
			State.AddChild(new Bullet(new Vector2(0, 0), flyer.Position + flyer.Scale / 2, 0, true));
			State.AddChild(new Bullet(new Vector2(0, 0), flyer.Position + flyer.Scale / 2, 0, true));
			Frames(1);
			Assert.False(flyer.IsRunning);
			Assert.Equal(before + 50 * Display.amountToMultiplyBy, Display.scoreC);
			Assert.Equal(Actors<FlyingEnemy>().Length + Actors<WalkingEnemy>().Length, State.numberOfEnemies);
		}

		[Fact]
		public void EnemyBulletsCostHealthThenLivesThenTheGame()
		{
			Run();
			State.AddBulletDownEnemy(new Vector2(ThePlayer.Position.X, ThePlayer.Position.Y + 60));
			Frames(10);
			Assert.Equal(4, Display.playerHealth);

			// At 1 health a hit costs a life instead: lives go from 3 to 2, health refills to 5,
			// the third heart is hidden, and particles burst.
			Display.playerHealth = 1;
			State.AddBulletDownEnemy(new Vector2(ThePlayer.Position.X, ThePlayer.Position.Y + 60));
			Until(() => !ThePlayer.isAlive, 10);
			Assert.Equal(2, Display.livesC);
			Assert.Equal(5, Display.playerHealth);
			Assert.Equal(0, Display.hearts[2].Color.A);
			Assert.True(State.particles.ActiveParticles > 0);
			Until(() => ThePlayer.isAlive, 80);

			Display.livesC = 0;
			Display.playerHealth = 1;
			State.AddBulletDownEnemy(new Vector2(ThePlayer.Position.X, ThePlayer.Position.Y + 60));
			Until(() => State.gameOver, 10);
		}

		[Fact]
		public void TheSnackLandsAndRaisesTheMultiplierWhenCollectedUnderGround()
		{
			Run();
			UndergroundPickup snack = Actors<UndergroundPickup>()[0];
			// Standing 25 pixels left of the landed snack does not raise the multiplier; holding
			// Down must raise it to 2 within 20 frames.
			Until(() => snack.Position.Y <= 66, 600);
			WalkTo(snack.Position.X - 25);
			Frames(10);
			Assert.Equal(1, Display.amountToMultiplyBy);
			Until(() => Display.amountToMultiplyBy == 2, 20, "Down");
			Frames(2);
			Assert.True(snack.Position.Y > 66);
		}

		[Fact]
		public void TheBossComesAfter40SecondsAndRetreatsWhenBothLightsBreak()
		{
			Run();
			Until(() => Actors<Boss>().Length == 1, 2600);
			Boss boss = Actors<Boss>()[0];
			Assert.Equal(2, Actors<BossLight>().Length);
			Assert.True(State.GetBossIsAdded());
			int score = Display.scoreC;
			Until(() => boss.Position.Y <= 405, 100);
			BossLight first = Actors<BossLight>()[0];
			State.AddChild(new Bullet(new Vector2(0, 0), first.Position + first.Scale / 2, 0, true));
			State.AddChild(new Bullet(new Vector2(0, 0), first.Position + first.Scale / 2, 0, true));
			Frames(3);
			Assert.Single(Actors<BossLight>());
			Assert.Equal(score, Display.scoreC);
			// Each frame refills health and walks toward 20 pixels right of the remaining light's
			// X, firing Triangle upward once within 4 pixels, until no light is left.
			Until(() => {
				Display.playerHealth = Display.maxHealth;
				BossLight light = Actors<BossLight>().FirstOrDefault();
				if (light == null) return true;
				float x = light.Position.X + 20;
				Frames(1, Math.Abs(ThePlayer.Position.X - x) <= 4 ? "Triangle" : ThePlayer.Position.X < x ? "Right" : "Left");
				return false;
			}, 1000);
			Until(() => !boss.IsRunning, 200);
			Assert.Equal(score + 500, Display.scoreC);
			Assert.False(State.GetBossIsAdded());
			Assert.Empty(Actors<Laser>());
		}

		[Fact]
		public void StartPausesAndTriangleWhilePausedEndsTheGame()
		{
			Run();
			// While paused, 20 frames of Right leave X at 400; after unpausing, 5 frames move it
			// 20 pixels to 420.
			Frames(1, "Start");
			Frames(20, "Right");
			Assert.True(State.paused);
			Assert.Equal(400, ThePlayer.Position.X);
			Assert.Equal(1, Display.pauseLabel.Color.A);
			Frames(1, "Start");
			Frames(5, "Right");
			Assert.False(State.paused);
			Assert.Equal(420, ThePlayer.Position.X);

			Frames(1, "Start");
			Frames(1, "Triangle");
			Assert.False(State.paused);
			Assert.True(State.gameOver);
		}

		[Fact]
		public void AHighScoreIsNamedOnTheKeyboardSavedAtItsRankAndStartReturnsToTheTitle()
		{
			File.Delete("/Documents/names.dat");
			Run();
			Assert.Equal(new[] { "FED", "C.J", "GDD", "G.S", "TIM", "SAF", "KAT", "MOO" }, SavedNames());
			// 30000 ranks fourth, between 32000 and 28000, so quitting opens the keyboard.
			Display.scoreC = 30000;
			Frames(1, "Start");
			Frames(1, "Triangle");
			Frames(2);
			Keyboard keyboard = Actors<Keyboard>().Single();
			// The expected names imply rows of nine letters: Cross enters A, Right and Cross enter
			// B, Down and Cross enter K (nine letters on), then Square deletes K and Cross enters
			// it again.
			Frames(1, "Cross");
			Frames(1, "Right");
			Frames(1, "Cross");
			Frames(1, "Down");
			Frames(1, "Cross");
			Frames(1, "Square");
			Frames(1, "Cross");
			Assert.Equal("ABK", keyboard.name.Text);
			// Start saves the name: entries below fourth place shift down one and MOO drops off
			// the end.
			Frames(1, "Start");
			Frames(1);
			Assert.Equal(new[] { "FED", "C.J", "GDD", "ABK", "G.S", "TIM", "SAF", "KAT" }, SavedNames());
			Assert.Equal(new[] { 40000, 36000, 32000, 30000, 28000, 24000, 20000, 16000 }, SavedScores());
			Assert.Empty(Actors<Keyboard>());
			HighScoreBoard board = Actors<HighScoreBoard>().Single();
			Assert.True(board.highScoreA > 0);
			Assert.Equal("ABK", Field<Label[]>(board, "titleLabels")[3].Text);

			Frames(1, "Start");
			Frames(1);
			Assert.False(Game.Instance.isRunning);
			Assert.False(State.gameOver);

			// A second run quit at score 0 does not rank, so no keyboard opens, yet the same board
			// object shows again.
			Frames(1, "Cross");
			Frames(70);
			Frames(1, "Start");
			Frames(1, "Triangle");
			Frames(2);
			Assert.Empty(Actors<Keyboard>());
			Assert.True(board.highScoreA > 0);
		}

		[Fact]
		public void ParticleBurstsArePooledAndDrawnEachFrame()
		{
			Run();
			Assert.NotNull(State.particles.AdHocDraw);
			// A burst of 1000 is asked for but only 768 particles become active.
			State.particles.AddParticlesBurstBig(true, 1000, ThePlayer.Position, new Vector2(1, 1), new Vector4(100, 0, 0, 1), 1, 1);
			Assert.Equal(768, State.particles.ActiveParticles);
			Frames(1);
			Until(() => State.particles.ActiveParticles == 0, 100);
		}

		/// <summary>
		/// Names are read as length-prefixed strings and scores as 32-bit integers, eight of each,
		/// in table order.
		/// </summary>
		public static string[] SavedNames()
		{
			using (BinaryReader names = new BinaryReader(File.OpenRead("/Documents/names.dat")))
				return Enumerable.Range(0, 8).Select(i => names.ReadString()).ToArray();
		}

		public static int[] SavedScores()
		{
			using (BinaryReader scores = new BinaryReader(File.OpenRead("/Documents/number.dat")))
				return Enumerable.Range(0, 8).Select(i => scores.ReadInt32()).ToArray();
		}
	}
}
