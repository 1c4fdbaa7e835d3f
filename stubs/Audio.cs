// Stand-in for the handheld platform's audio (Sce.PlayStation.Core.Audio): there is no sound device,
// so playing prints one line naming the file; no file is opened.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
	public class SoundPlayer : IDisposable
	{
		readonly string path;

		internal SoundPlayer(string path) { this.path = path; }

		public bool Loop { get; set; }
		public float Volume { get; set; } = 1.0f;

		public void Play() { Console.WriteLine("sound: " + Path.GetFileName(path)); }
		public void Stop() { }
		public void Dispose() { }
	}

	public class BgmPlayer : SoundPlayer
	{
		internal BgmPlayer(string path) : base(path) { }
	}

	public class Sound
	{
		readonly string path;

		public Sound(string path) { this.path = path; }

		public SoundPlayer CreatePlayer() { return new SoundPlayer(path); }
	}

	public class Bgm : IDisposable
	{
		readonly string path;

		public Bgm(string path) { this.path = path; }

		public BgmPlayer CreatePlayer() { return new BgmPlayer(path); }
		public void Dispose() { }
	}
}
