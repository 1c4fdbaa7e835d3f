// Stand-in for the handheld platform's gamepad and system events (Sce.PlayStation.Core.Input and
// .Environment). The pad is driven by a script on standard input; each line is a frame count and
// the buttons held for those frames, e.g. "60 Right Circle"; '#' starts a comment. When the script
// ends the system closes the application.
using System;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1 << 0,
		Up = 1 << 1,
		Right = 1 << 2,
		Down = 1 << 3,
		Square = 1 << 4,
		Cross = 1 << 5,
		Circle = 1 << 6,
		Triangle = 1 << 7,
		Start = 1 << 8
	}

	public struct GamePadData
	{
		public GamePadButtons Buttons;
	}

	public static class GamePad
	{
		internal static GamePadButtons held;

		public static GamePadData GetData(int index)
		{
			return new GamePadData { Buttons = held };
		}
	}
}

namespace Sce.PlayStation.Core.Environment
{
	using Sce.PlayStation.Core.Input;

	public static class SystemEvents
	{
		static int framesLeft;
		static GamePadButtons buttons;

		/// <summary>Advances the pad script on standard input by one frame.</summary>
		public static void CheckEvents()
		{
			while (framesLeft == 0)
			{
				string line = Console.In.ReadLine();
				if (line == null) System.Environment.Exit(0);
				string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				if (!int.TryParse(words[0], out framesLeft) || framesLeft < 0) Refuse("'" + words[0] + "' is not a frame count");
				buttons = 0;
				for (int i = 1; i < words.Length; i++)
				{
					if (Array.IndexOf(Enum.GetNames(typeof(GamePadButtons)), words[i]) < 0) Refuse("'" + words[i] + "' is not a button");
					buttons |= Enum.Parse<GamePadButtons>(words[i]);
				}
			}
			framesLeft--;
			GamePad.held = buttons;
		}

		static void Refuse(string why)
		{
			Console.Error.WriteLine("pad script: " + why);
			System.Environment.Exit(1);
		}
	}
}
