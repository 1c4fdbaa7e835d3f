// Stand-in for the handheld platform's engine helpers (Sce.PlayStation.HighLevel.GameEngine2D.Base):
// a real-time timer, an assert and a quad batch that checks its counts but draws nothing.
using System;
using System.Diagnostics;
using Sce.PlayStation.Core.Graphics;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public class Timer
	{
		readonly Stopwatch clock = Stopwatch.StartNew();

		public double Milliseconds() { return clock.Elapsed.TotalMilliseconds; }
		public double Seconds() { return clock.Elapsed.TotalSeconds; }
		public void Reset() { clock.Restart(); }
	}

	public static class Common
	{
		public static void Assert(bool condition)
		{
			if (!condition) throw new InvalidOperationException("assertion failed");
		}
	}

	public class ImmediateModeQuads<T>
	{
		uint begun;
		uint added;

		public ImmediateModeQuads(GraphicsState gl, uint maxQuads, params VertexFormat[] formats)
		{
			MaxQuads = maxQuads;
		}

		public uint MaxQuads { get; private set; }

		public void ImmBeginQuads(uint count)
		{
			Common.Assert(count <= MaxQuads);
			begun = count;
			added = 0;
		}

		public void ImmAddQuad(T a, T b, T c, T d)
		{
			added++;
		}

		public void ImmEndQuads()
		{
			Common.Assert(added == begun);
		}
	}
}
