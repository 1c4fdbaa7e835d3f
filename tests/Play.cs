using System;
using System.IO;
using System.Linq;
using System.Reflection;
using PSMGameJam2012Advent;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSMGameJam2012Advent.Tests
{
	/// <summary>
	/// Joins the game as AppMain.Main does and drives its frame loop, with the pad script given on
	/// standard input and deltaTime at 1, as a frame at 60 a second gives.
	/// </summary>
	static class Play
	{
		public static GameState State { get { return Game.Instance.gameState; } }
		public static Player ThePlayer { get { return State.player; } }
		public static UserInterface Display { get { return State.display; } }

		/// <summary>Starts the game and runs it through loading to the title menu.</summary>
		public static void Start()
		{
			GraphicsContext graphics = new GraphicsContext();
			Director.Initialize(2880, 0, graphics);
			UISystem.Initialize(graphics);
			Game.Instance = new Game();
			Game.Instance.gameState.bestCamera = new Vector2(graphics.Screen.Width, graphics.Screen.Height);
			Game.Instance.gameState.SetUpCamera();
			Director.Instance.Render();
			Director.Instance.RunWithScene(Game.Instance.Scene, true);
			Director.Instance.GL.SetBlendMode(BlendMode.None);
			AppMain.deltaTime = 1.0f;
			Frames(7);
		}

		/// <summary>Starts a run with Cross and waits for the player to land; without enemies, none come.</summary>
		public static void Run(bool enemies = false)
		{
			Start();
			Frames(1, "Cross");
			if (!enemies) State.numberOfEnemies = 1000;
			Frames(70);
		}

		/// <summary>Holds the buttons for n frames.</summary>
		public static void Frames(int n, string buttons = "")
		{
			Console.SetIn(new StringReader(n + " " + buttons));
			for (int i = 0; i < n; i++)
			{
				SystemEvents.CheckEvents();
				Director.Instance.Update();
				Director.Instance.Render();
				Game.Instance.FrameUpdate();
				Director.Instance.GL.Context.SwapBuffers();
				Director.Instance.PostSwap();
			}
		}

		/// <summary>Runs frames with the buttons until the condition holds, failing after the limit.</summary>
		public static void Until(Func<bool> done, int limit, string buttons = "")
		{
			for (int i = 0; !done(); i++)
			{
				Assert.True(i < limit, "still waiting after " + limit + " frames");
				Frames(1, buttons);
			}
		}

		public static T[] Actors<T>() where T : Node
		{
			return State.Children.OfType<T>().ToArray();
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>Moves the player with the d-pad to within a step of x.</summary>
		public static void WalkTo(float x)
		{
			Until(() => Math.Abs(ThePlayer.Position.X - x) <= 4, 300, ThePlayer.Position.X < x ? "Right" : "Left");
		}
	}
}
